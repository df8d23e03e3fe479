using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Interfaces.Services.JobControl;
using Maps.Plugins.Services.Layers.DataCache;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Model.Project;
using Plugin.SEM.Model.Project.DataContractResolvers;
using Rendario.Types;

namespace Rendario.Applications.Perseus.Plugin.SEM.Manager
{
    /// <summary>
    /// Manages the tile layers that this plugin owns.
    /// </summary>
    public class SemTileLayerManager : ISemTileLayerManager
    {
        private readonly SemMicroscopeManager microscope;

        public SemTileLayerManager(SemMicroscopeManager microscope, IServiceLocator serviceFactory, ISemSettingsService semSettingsService,
            IJobTypeService jobTypeService, ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ILayersManagerService layersManagerService,
            ReducedAreaManager reducedAreaManager, DataStorageSettings dataStorageSettings, SemProcessingManager processingManager,
            ProcessingPlannerService processingPlannerService, ISemTileLayerListService tileLayerListService, ISemProjectHelper semProjectHelper,
            IFocalReferencePlaneService focalReferencePlaneService, TemplateManager templateManager, ITileSetTemplatesService templateService,
            AutofunctionsManager autofunctionsManager, IZStackBrowserService zStackBrowserService, IProcessingStatusService processingStatusService,
            SemDataContractResolver dataContractResolver, IJobControlTimeEstimationService jobControlTimeEstimationService)
        {
            this.microscope = microscope;
        }

        /// <summary>
        /// Serves an existing tile layer of this plugin; a missing layer is not served.
        /// </summary>
        public bool CanServe(ITileLayer layer)
        {
            return layer != null && layer.PluginGuid == PluginGuidHolder.Guid;
        }

        /// <summary>
        /// A tile is at most as wide as the microscope's largest field of view; without a microscope
        /// there are no limits.
        /// </summary>
        public ITileLayerLimits GetLimits(ITileLayer layer)
        {
            return microscope == null ? null : new SemTileLayerLimits(microscope.MaxFov);
        }
    }

    public class SemTileLayerLimits : ITileLayerLimits
    {
        public SemTileLayerLimits(LengthValue maxTileHfw)
        {
            MaxTileHfw = maxTileHfw;
        }

        public LengthValue MaxTileHfw { get; }
    }
}
