// Stand-in for the host application: one object that serves every service the plugin asks for and keeps
// what the plugin registers. It lays out no window and runs no job.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Maps.Common.Services.Metadata.Interfaces;
using Maps.Licensing.Interfaces;
using Maps.Plugins.DataTypes;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Controls;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Interfaces.Services.DialogService;
using Maps.Plugins.Interfaces.Services.JobControl;
using Maps.Plugins.Interfaces.Services.JobEstimationStatisticsService;
using Maps.Plugins.Interfaces.Services.TfsDataReaderService;
using Maps.Plugins.Interfaces.Services.ViewLookupService;
using Maps.Plugins.Services.Services.ApplicationService;
using Maps.Plugins.ViewModels.Messaging;
using Rendario.Applications.Perseus.Base.Types;

namespace Maps.Host
{
    public class HostServices : ApplicationService, IServiceLocator, IDispatcherService, IConfigurationProvider,
        ILayersManagerService, ILayerLockService, ISelectionService, IProcessingManagerService, IDialogService,
        ITileSetTemplatesService, IAcquisitionJobDirector, IFocalReferencePlaneService, IZStackBrowserService,
        IJobControlPostAcquisitionService, IJobControlTimeEstimationService, ITileLayerCollectionSyncService,
        IJobEstimationStatisticsService, IViewerService, IMetadataService, IImageDataService, IGridDetectionService,
        IEventAggregator, ITfsDataReaderService, IAddJobEngineService, ISystemLockService, ITileLayerCreationService,
        IUIPopulationService, IMenuPopulationService, IViewerObjectsService, IViewLookupService, IWorkflowService,
        ILayoutService, IProjectManagerService, IViewerInteractionService
    {
        private readonly LicenseService licenseService = new LicenseService();

#pragma warning disable CS0067
        public event EventHandler<PreviewViewerRotationEventArgs> PreviewRotationAngle;
#pragma warning restore CS0067

        public List<ILayer> Layers { get; } = new List<ILayer>();
        public List<IPluginControl> Controls { get; } = new List<IPluginControl>();
        public Dictionary<Type, Func<Control>> Views { get; } = new Dictionary<Type, Func<Control>>();
        public List<(string Menu, Guid PluginGuid, Func<Guid, MenuItem> Create)> MenuAddons { get; } = new List<(string, Guid, Func<Guid, MenuItem>)>();
        public List<IMetadataProvider> MetadataProviders { get; } = new List<IMetadataProvider>();
        public List<ITfsDataValueReader> ValueReaders { get; } = new List<ITfsDataValueReader>();
        public List<ILayerCollectionSynchronizer> LayerCollectionSynchronizers { get; } = new List<ILayerCollectionSynchronizer>();
        public List<IJobEngine> JobEngines { get; } = new List<IJobEngine>();
        public List<Guid> GridDetectionPlugins { get; } = new List<Guid>();
        public Dictionary<Guid, Func<TileLayerCreationParameters, ITileLayer>> TileCreateHandlers { get; } = new Dictionary<Guid, Func<TileLayerCreationParameters, ITileLayer>>();
        public Dictionary<Guid, Func<TileCopyParameters, ITileLayer, ITileLayer>> TileCopyHandlers { get; } = new Dictionary<Guid, Func<TileCopyParameters, ITileLayer, ITileLayer>>();
        public IPlaneStatusProvider PlaneStatusProvider { get; set; }

        public T GetService<T>() where T : class => licenseService as T ?? this as T;

        public ILayer FindLayer(Guid id) => Layers.Find(l => l.Id == id);

        public IEnumerable<ILayer> GetAllLayers() => Layers;

        public ITileLayer CreateNewTileLayer(TileLayerCreationParameters parameters) => AddLayer(new TileLayer { TileHfw = parameters.Width ?? default });

        public ITileLayer CopyTileLayer(string name, ILayer targetGroup, Position position, ITileLayer tileLayer)
        {
            return AddLayer(new TileLayer { PluginGuid = tileLayer.PluginGuid, Columns = tileLayer.Columns, TileHfw = tileLayer.TileHfw,
                TilePixelWidth = tileLayer.TilePixelWidth, TilePixelHeight = tileLayer.TilePixelHeight });
        }

        private ITileLayer AddLayer(TileLayer layer)
        {
            Layers.Add(layer);
            return layer;
        }

        public void AddControl(IPluginControl control) => Controls.Add(control);

        public void RegisterView<TViewModel>(Func<Control> createView) => Views[typeof(TViewModel)] = createView;

        public void RegisterMenuAddon(string menuName, Guid pluginGuid, Func<Guid, MenuItem> createMenu) => MenuAddons.Add((menuName, pluginGuid, createMenu));

        public void AddProvider(IMetadataProvider provider) => MetadataProviders.Add(provider);

        public void RegisterValueReader(ITfsDataValueReader reader) => ValueReaders.Add(reader);

        public void RegisterLayerCollectionSynchronizer(ILayerCollectionSynchronizer synchronizer) => LayerCollectionSynchronizers.Add(synchronizer);

        public void AddJobEngine(IJobEngine jobEngine) => JobEngines.Add(jobEngine);

        public void Activate(Guid pluginGuid) => GridDetectionPlugins.Add(pluginGuid);

        public void RegisterTileCreateHandler(Guid pluginGuid, Func<TileLayerCreationParameters, ITileLayer> handler) => TileCreateHandlers[pluginGuid] = handler;

        public void RegisterTileCopyHandler(Guid pluginGuid, Func<TileCopyParameters, ITileLayer, ITileLayer> handler) => TileCopyHandlers[pluginGuid] = handler;
    }
}
