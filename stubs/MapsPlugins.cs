// Stand-in for the host application's plugin SDK (Maps.Plugins.*): the contracts between the host and a
// plugin, and the few SDK classes that hand data back (TileLayerDataCache, ApplicationService, TileLayer).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Xml;
using Maps.Plugins.DataTypes;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Controls;
using Maps.Plugins.Interfaces.Services.TfsDataReaderService;
using Maps.Plugins.Interfaces.Workflow;
using Maps.UI.ViewModels;
using Rendario.Applications.Perseus.Base.Types;
using Rendario.Types;

namespace Maps.Plugins.Interfaces
{
    public interface IServiceLocator
    {
        T GetService<T>() where T : class;
    }

    public interface IPluginFactory
    {
        void Initialize(IServiceLocator serviceFactory);
        void Close();
    }

    public interface IPluginDescriptor
    {
        string DisplayName { get; }
        bool Active { get; }
    }

    public interface ILayer
    {
        Guid Id { get; }
    }

    public interface ILayerPluginInfo
    {
        Guid PluginGuid { get; }
    }

    public interface ITileLayer : ILayer, ILayerPluginInfo
    {
        int Columns { get; }
        LengthValue TotalHfw { get; }
        LengthValue TileHfw { get; set; }
        int TilePixelWidth { get; set; }
        int TilePixelHeight { get; set; }
        PropertyChangedEventHandler AcquisitionParameterChanged { get; set; }
    }

    /// <summary>A plain tile layer of the host's layer tree.</summary>
    public class TileLayer : ITileLayer
    {
        public Guid Id { get; } = Guid.NewGuid();
        public Guid PluginGuid { get; set; }
        public int Columns { get; set; } = 1;
        public LengthValue TotalHfw => new LengthValue(TileHfw.Meters * Columns);
        public LengthValue TileHfw { get; set; }
        public int TilePixelWidth { get; set; }
        public int TilePixelHeight { get; set; }
        public PropertyChangedEventHandler AcquisitionParameterChanged { get; set; }
    }

    public interface ITileLayerLimits { }

    public interface ITileLayerManager
    {
        bool CanServe(ITileLayer layer);
        ITileLayerLimits GetLimits(ITileLayer layer);
    }

    public interface ITileSetTemplate
    {
        ITileLayer TileLayer { get; }
        object PluginParametersObject { get; }
    }

    public interface IMicroscopeManager
    {
        FieldOfView CurrentFov { get; }
    }

    public interface IJobDetailControlProvider { }
}

namespace Maps.Plugins.DataTypes
{
    public class FieldOfView
    {
        public FieldOfView(LengthValue width)
        {
            Width = width;
        }

        public LengthValue Width { get; }
    }

    public class TileLayerCreationParameters
    {
        public ITileLayerManager TileLayerManager { get; set; }
        public LengthValue? Width { get; set; }
    }

    public class TileCopyParameters
    {
        public string Name { get; set; }
        public ILayer TargetGroup { get; set; }
        public Position Position { get; set; }
    }

    public class PreviewViewerRotationEventArgs : EventArgs
    {
        public double? Angle { get; set; }
    }
}

namespace Maps.Plugins.Interfaces.Controls
{
    public interface IPluginControl { }
    public interface ITileLayerEditControl : IPluginControl
    {
        string Header { get; }
    }
    public interface ITileLayerMainEditControl : ITileLayerEditControl { }
    public interface IAdvancedAcquisitionParametersControl : ITileLayerEditControl { }
    public interface IZStackTileLayerControl : ITileLayerEditControl { }
    public interface IMicroscopeControl : IPluginControl { }
    public interface IPluginPanelControl : IPluginControl { }
    public interface ITileSetTemplateControl : IPluginControl { }
    public interface IStatusBarControl : IPluginControl { }
    public interface IToolbarControl : IPluginControl { }
    public interface ISettingsTabControl : IPluginControl { }
    public interface IWorkflowStepControlContainer : IPluginControl { }
}

namespace Maps.Plugins.Interfaces.Workflow
{
    public enum StepPosition { Center, Right, Right2 }
    public interface IWorkflow { }
    public interface IWorkflowStep { }
    public interface IWorkflowCreator { }

    public interface IWorkflowFactory
    {
        IList<IWorkflow> GetWorkflows();
    }
}

namespace Maps.Plugins.Interfaces.Services
{
    public interface IApplicationService
    {
        object CurrentProject { get; }
        event EventHandler CurrentProjectChanged;
        T GetSettings<T>() where T : class;
    }

    public interface ILayersManagerService
    {
        ILayer FindLayer(Guid id);
        IEnumerable<ILayer> GetAllLayers();
        ITileLayer CreateNewTileLayer(TileLayerCreationParameters parameters);
        ITileLayer CopyTileLayer(string name, ILayer targetGroup, Position position, ITileLayer tileLayer);
    }

    public interface IViewerService
    {
        event EventHandler<PreviewViewerRotationEventArgs> PreviewRotationAngle;
    }

    public interface IZStackBrowserService
    {
        IPlaneStatusProvider PlaneStatusProvider { get; set; }
    }

    public interface IGridDetectionService
    {
        void Activate(Guid pluginGuid);
    }

    public interface ITileLayerCollectionSyncService
    {
        void RegisterLayerCollectionSynchronizer(ILayerCollectionSynchronizer synchronizer);
    }

    public interface ITileLayerCreationService
    {
        void RegisterTileCreateHandler(Guid pluginGuid, Func<TileLayerCreationParameters, ITileLayer> handler);
        void RegisterTileCopyHandler(Guid pluginGuid, Func<TileCopyParameters, ITileLayer, ITileLayer> handler);
    }

    public interface IAddJobEngineService
    {
        void AddJobEngine(IJobEngine jobEngine);
    }

    public interface IUIPopulationService
    {
        void AddControl(IPluginControl control);
    }

    public interface IMenuPopulationService
    {
        void RegisterMenuAddon(string menuName, Guid pluginGuid, Func<Guid, MenuItem> createMenu);
    }

    public interface ILayout
    {
        void Begin(ILayoutPanelsSwitcher panelSwitcher);
        void Finish(ILayoutPanelsSwitcher panelSwitcher);
    }

    public interface ILayoutPanelsSwitcher
    {
        bool PluginPanelIsVisible { set; }
        bool ZStackViewerIsVisible { set; }
        bool MiniViewerIsVisible { set; }
        bool MainViewerIsVisible { set; }
        bool LiveImagingIsVisible { set; }
        bool ManualStitchAlignmentIsVisible { set; }
        bool MicroscopePanelIsVisible { set; }
        bool MainControlsIsVisible { set; }
        bool MainControlsIsExpanded { get; set; }
        bool JobControlIsVisible { set; }
        bool RangeEditPanelIsVisible { set; }
        bool CanChangeProject { set; }
    }

    public interface IConfigurationProvider { }
    public interface IDispatcherService { }
    public interface ISelectionService { }
    public interface ILayerLockService { }
    public interface IProcessingManagerService { }
    public interface ITileSetTemplatesService { }
    public interface IFocalReferencePlaneService { }
    public interface IPlaneStatusProvider { }
    public interface ILayerCollectionSynchronizer { }
    public interface IImageDataService { }
    public interface ISystemLockService { }
    public interface IJobEngine { }
    public interface IViewerObjectsService { }
    public interface IWorkflowService { }
    public interface ILayoutService { }
    public interface IProjectManagerService { }
    public interface IViewerInteractionService { }
}

namespace Maps.Plugins.Interfaces.Services.DialogService
{
    public interface IDialogService { }
}

namespace Maps.Plugins.Interfaces.Services.JobControl
{
    public interface IAcquisitionJobDirector { }
    public interface IJobControlPostAcquisitionService { }
    public interface IJobControlTimeEstimationService { }
}

namespace Maps.Plugins.Interfaces.Services.JobEstimationStatisticsService
{
    public interface IJobEstimationStatisticsService { }
}

namespace Maps.Plugins.Interfaces.Services.ViewLookupService
{
    public interface IViewLookupService
    {
        void RegisterView<TViewModel>(Func<Control> createView);
    }
}

namespace Maps.Plugins.Interfaces.Services.AnalyticsService
{
    public interface IAnalyticsConsumer { }
}

namespace Maps.Plugins.Interfaces.Services.AnalyticsService.AnalyticsProvider.Dataset
{
    public interface IAnalyticsSetupResult
    {
        int? ResolutionWidth { get; }
        int? ResolutionHeight { get; }
    }
}

namespace Maps.Plugins.Interfaces.Services.TfsDataReaderService
{
    public interface ITfsDataReaderContext { }

    public interface ITfsDataValueReader
    {
        bool TryRead(XmlNode xmlNode, ITfsDataReaderContext context);
    }

    public interface ITfsDataReaderService
    {
        void RegisterValueReader(ITfsDataValueReader reader);
    }

    /// <summary>Base of a reader that takes one value of type T from a metadata node.</summary>
    public abstract class TfsDataValueReaderBase<T> : ITfsDataValueReader
    {
        public T Value { get; private set; }

        public abstract bool TryRead(XmlNode xmlNode, ITfsDataReaderContext context);

        protected void ResetValue() => Value = default(T);

        protected void SetValue(T value) => Value = value;

        /// <summary>Reads the child element of that name, in the node's namespace; default when it is missing.</summary>
        protected TValue Read<TValue>(string name, XmlNode node, ITfsDataReaderContext context)
        {
            var text = node[name, node.NamespaceURI]?.InnerText;
            if (string.IsNullOrWhiteSpace(text))
                return default(TValue);
            var type = Nullable.GetUnderlyingType(typeof(TValue)) ?? typeof(TValue);
            return (TValue)Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace Maps.Plugins.Services.Layers.DataCache
{
    public interface ILayerDataCache<T>
    {
        T GetParameters(ILayer layer);
    }

    /// <summary>Keeps a plugin's parameters of each layer that the plugin owns.</summary>
    public class TileLayerDataCache<T> : ILayerDataCache<T> where T : class, new()
    {
        private readonly Guid pluginGuid;
        private readonly ConditionalWeakTable<ILayer, T> parameters = new ConditionalWeakTable<ILayer, T>();

        public TileLayerDataCache(Guid pluginGuid, IServiceLocator serviceFactory, DataContractResolver resolver)
        {
            this.pluginGuid = pluginGuid;
        }

        /// <summary>The parameters of a layer of this plugin, made on first use; null for any other layer.</summary>
        public T GetParameters(ILayer layer)
        {
            return (layer as ILayerPluginInfo)?.PluginGuid == pluginGuid ? parameters.GetValue(layer, l => new T()) : null;
        }
    }
}

namespace Maps.Plugins.Services.Services.ApplicationService
{
    public class ApplicationService : Maps.Plugins.Interfaces.Services.IApplicationService
    {
        private readonly ApplicationViewModel application = new ApplicationViewModel();
        private object currentProject;

        public event EventHandler CurrentProjectChanged;

        public List<object> Settings { get; } = new List<object>();

        public object CurrentProject
        {
            get => currentProject;
            set
            {
                currentProject = value;
                CurrentProjectChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public T GetSettings<T>() where T : class => Settings.Find(s => s is T) as T;

        public ApplicationViewModel GetApplication() => application;
    }
}

namespace Maps.Plugins.ViewModels
{
    public class PluginPanelViewModel
    {
        public PluginPanelViewModel(IServiceLocator serviceFactory)
        {
        }
    }
}

namespace Maps.Plugins.ViewModels.Interfaces
{
    public interface IApplicationState { }
}

namespace Maps.Plugins.ViewModels.Messaging
{
    public interface IEventAggregator { }
}

namespace Maps.UI.ViewModels
{
    public class ApplicationViewModel { }
}
