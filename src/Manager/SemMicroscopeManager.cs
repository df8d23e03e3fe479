using System.Drawing;
using Maps.Plugins.DataTypes;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Services.Layers.DataCache;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Model.Project;
using Rendario.Applications.Perseus.Plugin.SEM.Interoperability;
using Rendario.Types;
using XTUI_MAPS.ClientProxy;

namespace Rendario.Applications.Perseus.Plugin.SEM.Manager
{
    /// <summary>
    /// The plugin's view of the scanning electron microscope: what it reports of the hardware is read
    /// from the microscope each time it is asked.
    /// </summary>
    public class SemMicroscopeManager : ISemMicroscopeManager
    {
        private readonly Microscope device = SDB.Microscope;

        public SemMicroscopeManager(IServiceLocator serviceFactory, ISemSettingsService settingsService, IServiceLocator pluginServices,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache)
        {
            Stage = new SemStage(device.Stage);
        }

        /// <summary>
        /// Online mode; when it is off the plugin never looks for a microscope.
        /// </summary>
        public static bool Online { get; set; } = true;

        public bool IsConnected => SDB.IsMicroscopeAvailable();
        public string MicroscopeModel => device.Model;
        public bool IsVolumeScope => MicroscopeModel.StartsWith("VolumeScope");
        public bool IsMultiEnergyAvailable => device.Imaging.MultiEnergyAvailable;
        public MicroscopeImaging Imaging => device.Imaging;
        public SemStage Stage { get; }
        public IJobTypeService JobTypeService { get; set; }
        public IAcquisitionManager AcquisitionManager { get; set; }
        public FieldOfView CurrentFov => new FieldOfView(new LengthValue(device.Imaging.FieldOfView));
        public LengthValue MaxFov => new LengthValue(device.Imaging.MaxFieldOfView);

        public double GetBeamHighVoltage(BeamType beamType) => device.Imaging.HighVoltage;

        /// <summary>
        /// Grabs the reduced area at the given pixel location of the full field of view, with the pixel
        /// size of that full-field resolution.
        /// </summary>
        public byte[] GrabReducedAreaImage(Point location, Size fullFovResolution, Size reducedAreaResolution, TimeValue dwellTime)
        {
            double width = fullFovResolution.Width, height = fullFovResolution.Height;
            return device.Imaging.GrabFrame(location.X / width, location.Y / height, reducedAreaResolution.Width / width,
                reducedAreaResolution.Height / height, reducedAreaResolution.Width, reducedAreaResolution.Height,
                dwellTime.GetValue(TimeUnit.MicroSeconds));
        }
    }
}
