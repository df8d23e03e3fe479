/*
 * Declares the view models of the tile-set properties panel and the services each one takes. Their
 * signatures fix a build order: AutofunctionsViewModel comes before EnergySetupViewModel, which
 * takes it, and SemProcessingManager and ProcessingPlannerService come before
 * ProcessingSetupViewModel. AdvancedAcquisitionSettingsViewModel owns a common-settings child
 * created with it and receives its quad-settings child later through a settable property.
 */
using Maps.Licensing.Interfaces;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Interfaces.Services.DialogService;
using Maps.Plugins.Services.Layers.DataCache;
using Maps.Plugins.ViewModels.Messaging;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Model.Project;
using Rendario.Applications.Perseus.Plugin.SEM.Manager;
using Rendario.Applications.Perseus.Plugin.SEM.MEA;

namespace Rendario.Applications.Perseus.Plugin.SEM.ViewModels.TileSetProperties
{
    public class AutofunctionsViewModel
    {
        /// <summary>
        /// Also takes a license service and the event aggregator. EnergySetupViewModel and
        /// ZStackDefinitionWorkflowItemViewModel both receive an instance of this view model, so it
        /// is built before them.
        /// </summary>
        public AutofunctionsViewModel(IDialogService dialogService, ISelectionService selectionService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ILayersManagerService layersManagerService,
            ILayerLockService layerLockService, IViewerObjectsService viewerObjectsService, IWorkflowService workflowService,
            AutofunctionsManager autofunctionsManager, ISemProjectHelper semProjectHelper, JobTools jobTools,
            IDispatcherService dispatcherService, IEventAggregator eventAggregator, ILicenseService licenseService)
        {
        }
    }

    public class FocusOptionsViewModel
    {
        public FocusOptionsViewModel(ISelectionService selectionService, ILayersManagerService layersManagerService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ILayerLockService layerLockService, ISemMicroscopeManager microscope,
            IViewerObjectsService viewerObjectsService, IDialogService dialogService, IDispatcherService dispatcherService)
        {
        }
    }

    public class EnergySetupViewModel
    {
        /// <summary>
        /// Needs the MapsJobEngineAdapter, the XTUI synchronizer and an AutofunctionsViewModel
        /// among its seventeen inputs, so all of those exist before it;
        /// ZStackDefinitionWorkflowItemViewModel then takes this one.
        /// </summary>
        public EnergySetupViewModel(ISelectionService selectionService, ILayersManagerService layersManagerService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ILayerLockService layerLockService,
            IAcquisitionManager acquisitionManager, IDialogService dialogService, JobTools jobTools, ISemProjectHelper semProjectHelper,
            IServiceLocator serviceFactory, ISemTileLayerManager tileLayerManager, IDispatcherService dispatcherService,
            ISemSettingsService semSettingsService, IXtuiParametersSynchronizer xtuiSynchronizer, MapsJobEngineAdapter mapsJobEngineAdapter,
            ITileSetTemplatesService templateService, AutofunctionsViewModel autofunctionsViewModel, IEventAggregator eventAggregator)
        {
        }
    }

    public class AdvancedAcquisitionSettingsViewModel
    {
        public AdvancedAcquisitionSettingsViewModel(ISelectionService selectionService, ILayersManagerService layersManagerService,
            ISemMicroscopeManager microscope, ISemTileLayerManager tileLayerManager, ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache,
            IServiceLocator serviceFactory, ILayerLockService layerLockService, ISemSettingsService semSettingsService,
            ILicenseService licenseService, IDispatcherService dispatcherService, ISemProjectHelper semProjectHelper)
        {
        }

        /// <summary>
        /// Null until assigned; QuadSettingsViewModel is not among the constructor's inputs, so a
        /// caller sets it after building both.
        /// </summary>
        public QuadSettingsViewModel QuadSettingsViewModel { get; set; }

        /// <summary>
        /// Created by the initializer before the constructor body runs and never replaced, since
        /// the property is get-only. DataDefinitionWorkflowItemViewModel takes such an instance as
        /// an argument, so passing this one lets both share it.
        /// </summary>
        public TileSetAdvancedCommonAcquisitionSettingsViewModel TileSetAdvancedCommonAcquisitionSettingsViewModel { get; }
            = new TileSetAdvancedCommonAcquisitionSettingsViewModel();
    }

    public class TileSetAdvancedCommonAcquisitionSettingsViewModel
    {
    }

    public class QuadSettingsViewModel
    {
        /// <summary>
        /// The only view model in this group that takes ISemParametersSynchronizer, besides the
        /// layer, lock and microscope services.
        /// </summary>
        public QuadSettingsViewModel(ISelectionService selectionService, ILayersManagerService layersManagerService,
            ISemMicroscopeManager microscope, ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache,
            ISemTileLayerManager tileLayerManager, IServiceLocator serviceFactory, ILayerLockService layerLockService,
            IDispatcherService dispatcherService, ISemParametersSynchronizer synchronizer)
        {
        }
    }

    public class ProcessingSetupViewModel
    {
        /// <summary>
        /// Takes both SemProcessingManager and ProcessingPlannerService, which itself takes the
        /// same manager type, so the manager is built first.
        /// </summary>
        public ProcessingSetupViewModel(ISelectionService selectionService, ILayersManagerService layersManagerService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, IProcessingManagerService processingManagerService,
            IDispatcherService dispatcherService, ProcessingPlannerService processingPlannerService, ISemProjectHelper semProjectHelper,
            IProcessingStatusService processingStatusService, ISemTileLayerManager tileLayerManager,
            SemProcessingManager processingManager, IDialogService dialogService)
        {
        }
    }
}
