using System;
using System.Drawing;
using Maps.Plugin.SEM.API.Types;
using Maps.Plugins.Interfaces;
using Plugin.SEM.Model.Project;
using Rendario.Applications.Perseus.Base.Types;
using Rendario.Types;

namespace Maps.Plugin.SEM.API
{
    /// <summary>
    /// The plugin's API for outside callers: the objects that the plugin hands in when it starts.
    /// </summary>
    public static class SemApi
    {
        public static MicroscopeState MicroscopeState { get; private set; }
        public static SemTileSetInfo TileSetInfo { get; private set; }
        public static Services.ExternalAutoFunctionsService AutoFunctions { get; private set; }

        public static void InjectDynamicHandlers(MicroscopeState microscopeState, SemTileSetInfo tileSetInfo,
            Services.ExternalAutoFunctionsService autoFunctionsService)
        {
            MicroscopeState = microscopeState;
            TileSetInfo = tileSetInfo;
            AutoFunctions = autoFunctionsService;
        }
    }

    /// <summary>
    /// Answers reads of the plugin's tile sets, by tile set id or by template, through the reads that the
    /// plugin registers.
    /// </summary>
    public class SemTileSetInfo
    {
        private Func<Guid, double> dwellTimeRead;
        private Func<Guid, SemApiTileLayerLimits> limitsRead;
        private Func<Guid, SemApiAcquisitionParameters> parametersRead;
        private Func<ITileSetTemplate, SemApiAcquisitionParameters> templateParametersRead;
        private Func<ITileSetTemplate, (SemAcquisitionParameters, SemApiAcquisitionParameters)> templateHardCopyRead;

        public void RegisterSemTileSetReads(Func<Guid, double> dwellTimeRead, Func<Guid, SemApiTileLayerLimits> limitsRead,
            Func<Guid, SemApiAcquisitionParameters> parametersRead, Func<ITileSetTemplate, SemApiAcquisitionParameters> templateParametersRead,
            Func<ITileSetTemplate, (SemAcquisitionParameters, SemApiAcquisitionParameters)> templateHardCopyRead)
        {
            this.dwellTimeRead = dwellTimeRead;
            this.limitsRead = limitsRead;
            this.parametersRead = parametersRead;
            this.templateParametersRead = templateParametersRead;
            this.templateHardCopyRead = templateHardCopyRead;
        }

        /// <summary>
        /// The dwell time in microseconds.
        /// </summary>
        public double GetDwellTime(Guid tileSetId) => dwellTimeRead(tileSetId);

        public SemApiTileLayerLimits GetLimits(Guid tileSetId) => limitsRead(tileSetId);

        public SemApiAcquisitionParameters GetAcquisitionParameters(Guid tileSetId) => parametersRead(tileSetId);

        public SemApiAcquisitionParameters GetAcquisitionParameters(ITileSetTemplate template) => templateParametersRead(template);

        /// <summary>
        /// A copy of the template's parameters, with the API's view of that copy.
        /// </summary>
        public (SemAcquisitionParameters, SemApiAcquisitionParameters) GetAcquisitionParametersHardCopy(ITileSetTemplate template)
        {
            return templateHardCopyRead(template);
        }
    }

    /// <summary>
    /// The microscope's state, read through the reads that the plugin registers when a microscope is
    /// connected; without them a read throws.
    /// </summary>
    public class MicroscopeState
    {
        private Func<double> highVoltageRead;
        private Func<string> modelRead;

        public void RegisterStateReads(Func<double> highVoltageRead, Func<string> modelRead)
        {
            this.highVoltageRead = highVoltageRead;
            this.modelRead = modelRead;
        }

        /// <summary>
        /// The electron beam's high voltage in volts.
        /// </summary>
        public double HighVoltage => (highVoltageRead ?? throw NoMicroscope())();

        public string Model => (modelRead ?? throw NoMicroscope())();

        private static InvalidOperationException NoMicroscope() => new InvalidOperationException("No microscope is connected.");
    }
}

namespace Maps.Plugin.SEM.API.Services
{
    /// <summary>
    /// The microscope actions that auto functions run outside the plugin.
    /// </summary>
    public class CommonAutoFunctionActions
    {
        public CommonAutoFunctionActions(Action<Position> moveStage, Func<Point, Size, Size, TimeValue, byte[]> grabReducedAreaImage)
        {
            MoveStage = moveStage;
            GrabReducedAreaImage = grabReducedAreaImage;
        }

        public Action<Position> MoveStage { get; }
        public Func<Point, Size, Size, TimeValue, byte[]> GrabReducedAreaImage { get; }
    }

    /// <summary>
    /// Hands an outside caller's auto-function actions on to the microscope; without injected actions
    /// they throw.
    /// </summary>
    public class ExternalAutoFunctionsService
    {
        private CommonAutoFunctionActions actions;

        public void InjectCommonAutoFunctionActions(CommonAutoFunctionActions actions)
        {
            this.actions = actions;
        }

        public void MoveStage(Position position) => Actions.MoveStage(position);

        public byte[] GrabReducedAreaImage(Point location, Size fullFovResolution, Size reducedAreaResolution, TimeValue dwellTime)
        {
            return Actions.GrabReducedAreaImage(location, fullFovResolution, reducedAreaResolution, dwellTime);
        }

        private CommonAutoFunctionActions Actions => actions ?? throw new InvalidOperationException("No microscope is connected.");
    }
}

namespace Maps.Plugin.SEM.API.Types
{
    /// <summary>
    /// The API's view of a tile set's acquisition parameters.
    /// </summary>
    public class SemApiAcquisitionParameters
    {
        private readonly global::Plugin.SEM.Interfaces.ISemAcquisitionParameters parameters;

        public SemApiAcquisitionParameters(global::Plugin.SEM.Interfaces.ISemAcquisitionParameters parameters)
        {
            this.parameters = parameters;
        }

        /// <summary>
        /// The dwell time in microseconds.
        /// </summary>
        public double DwellTime => parameters.DwellTime.GetValue(TimeUnit.MicroSeconds);
    }

    public class SemApiTileLayerLimits
    {
        public SemApiTileLayerLimits(Rendario.Applications.Perseus.Plugin.SEM.Manager.SemTileLayerLimits limits)
        {
            MaxTileHfw = limits.MaxTileHfw.Meters;
        }

        /// <summary>
        /// The widest tile in metres.
        /// </summary>
        public double MaxTileHfw { get; }
    }
}
