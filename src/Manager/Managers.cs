/*
 * Declares the plugin's manager and service classes, whose constructor signatures fix how they
 * depend on one another and so the order they can be built in. Shared inputs recur: the tile-layer
 * data cache of SemAcquisitionParameters, ISemProjectHelper, the microscope manager and
 * DataStorageSettings. Chains run from DataStorageSettings into DataStorage and
 * SemProcessingManager, from SemProcessingManager into ProcessingPlannerService, and from
 * SemJobManager into SbfiJobManager. Where two classes would need each other, one is linked after
 * construction, through JobTools.JobsFactory, SemParametersSynchronizer.BindXTUISynchronizer and
 * IJobTypeService.Bind.
 */
using System;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Interfaces.Services.DialogService;
using Maps.Plugins.Interfaces.Services.JobControl;
using Maps.Plugins.Interfaces.Services.JobEstimationStatisticsService;
using Maps.Plugins.Services.Layers.DataCache;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Model.Project;
using Plugin.SEM.Model.Project.DataContractResolvers;
using Rendario.Applications.Perseus.Plugin.SEM.Manager.HtmlReporting;
using Rendario.Types;
using SystemInterface.IO;
using XTUI_MAPS.Interfaces;

namespace Rendario.Applications.Perseus.Plugin.SEM.Manager
{
    /// <summary>
    /// Takes the microscope and settings services; AutofunctionsManager, JobTools and several view
    /// models receive it as IAcquisitionManager rather than as this class.
    /// </summary>
    public class AcquisitionManager : IAcquisitionManager
    {
        public AcquisitionManager(ISemMicroscopeManager microscope, ISemSettingsService semSettingsService)
        {
        }
    }

    public class PostAcquisitionsManager
    {
        public PostAcquisitionsManager(IJobControlPostAcquisitionService jobControlPostAcquisitionService, ISemSettingsService semSettingsService)
        {
        }
    }

    public class AutofunctionsManager
    {
        /// <summary>
        /// Needs a ReducedAreaManager, the focal reference plane service and the tile-set template
        /// service besides the microscope, so all of them exist before it.
        /// </summary>
        public AutofunctionsManager(ILayersManagerService layersManagerService, ReducedAreaManager reducedAreaManager,
            ISemMicroscopeManager microscope, IAcquisitionManager acquisitionManager, ISemSettingsService semSettingsService,
            IFocalReferencePlaneService focalReferencePlaneService, ITileSetTemplatesService templateService)
        {
        }
    }

    public class JobDirectorService : IJobDirectorService
    {
        public JobDirectorService(IAcquisitionJobDirector acquisitionJobDirector)
        {
        }
    }

    public class MailService : IMailService
    {
    }

    /// <summary>
    /// Built from host services and an IFile; many classes below take this one instance, so it is
    /// created early.
    /// </summary>
    public class DataStorageSettings
    {
        public DataStorageSettings(IApplicationService applicationService, IConfigurationProvider configurationProvider,
            ILayersManagerService layersManagerService, IImageDataService imageDataService, IFile file)
        {
        }
    }

    public class DataStorage
    {
        /// <summary>
        /// Needs DataStorageSettings, so it comes after it; JobTools in turn takes this
        /// DataStorage.
        /// </summary>
        public DataStorage(DataStorageSettings dataStorageSettings)
        {
        }
    }

    public class ProcessingStatusService : IProcessingStatusService
    {
        public ProcessingStatusService(IProcessingManagerService processingManagerService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ILayersManagerService layersManagerService,
            ISemProjectHelper semProjectHelper, ISelectionService selectionService)
        {
        }
    }

    public class SpaceEstimator
    {
        /// <summary>
        /// Its inputs are the tile-layer parameter cache, the project helper and image data;
        /// HtmlReportManager takes it in turn.
        /// </summary>
        public SpaceEstimator(ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ISemProjectHelper semProjectHelper,
            IImageDataService imageDataService)
        {
        }
    }

    public class SemTileLayerCollectionSynchronizer : ILayerCollectionSynchronizer
    {
        /// <summary>
        /// Implements the host's ILayerCollectionSynchronizer and takes the same
        /// LayerToReducedAreaLink type as ReducedAreaToAnnotationLayerSynchronizer and
        /// TileSetEditViewModel; because the link is passed in, one instance can be shared by all
        /// three.
        /// </summary>
        public SemTileLayerCollectionSynchronizer(ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache,
            LayerToReducedAreaLink layerToReducedAreaLink, ReducedAreaManager reducedAreaManager)
        {
        }
    }

    public class UiCorrectionService
    {
        public UiCorrectionService(ISemMicroscopeManager microscope, ISelectionService selectionService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache)
        {
        }
    }

    public class SemZStackService
    {
        public SemZStackService(ISemProjectHelper semProjectHelper, IZStackBrowserService zStackBrowserService,
            IProcessingStatusService processingStatusService, ISemTileLayerManager tileLayerManager)
        {
        }
    }

    public class LayersSynchronizer
    {
        public LayersSynchronizer(ILayersManagerService layersManagerService, ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache)
        {
        }
    }

    public class ReducedAreaToAnnotationLayerSynchronizer : IDisposable
    {
        /// <summary>
        /// Takes IJobTypeService among seven inputs, so the job-type service must exist before it.
        /// </summary>
        public ReducedAreaToAnnotationLayerSynchronizer(ISelectionService selectionService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ILayersManagerService layersManagerService,
            LayerToReducedAreaLink layerToReducedAreaLink, ISemMicroscopeManager microscope, IDispatcherService dispatcherService,
            IJobTypeService jobTypeService)
        {
        }

        public void Dispose()
        {
            // Nothing is held that needs releasing.
        }
    }

    public class SemNavCamManager
    {
        /// <summary>
        /// SemParametersSynchronizer and the toolbar and main-menu view models all take this
        /// manager, so it is built before them.
        /// </summary>
        public SemNavCamManager(IImageDataService imageDataService, IAcquisitionJobDirector acquisitionJobDirector,
            IDialogService dialogService, ISemMicroscopeManager microscope)
        {
        }
    }

    public class PlaneStatusProvider : IPlaneStatusProvider
    {
        public PlaneStatusProvider(IZStackBrowserService zStackBrowserService, ISemProjectHelper semProjectHelper,
            IProcessingStatusService processingStatusService)
        {
        }
    }

    public class SemProcessingManager
    {
        public SemProcessingManager(IProcessingManagerService processingManagerService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ILayersManagerService layersManagerService,
            DataStorageSettings dataStorageSettings, ISemProjectHelper semProjectHelper)
        {
        }
    }

    /// <summary>
    /// Takes a SemProcessingManager, which takes DataStorageSettings, so the order is settings,
    /// processing manager, then planner.
    /// </summary>
    public class ProcessingPlannerService
    {
        public ProcessingPlannerService(SemProcessingManager processingManager, ISemProjectHelper semProjectHelper,
            DataStorageSettings dataStorageSettings)
        {
        }
    }

    public class AmiraInfoGenerator
    {
        public AmiraInfoGenerator(IApplicationService applicationService, IConfigurationProvider configurationProvider,
            ISemProjectHelper semProjectHelper, DataStorageSettings dataStorageSettings)
        {
        }
    }

    public class SemParametersSynchronizer : ISemParametersSynchronizer
    {
        /// <summary>
        /// Has the longest chain of inputs here: the navigation camera manager, processing planner,
        /// offline HTML data, e-mail report manager and storage settings all exist first. The XTUI
        /// synchronizer is not among them; it arrives later through BindXTUISynchronizer.
        /// </summary>
        public SemParametersSynchronizer(ISemProjectHelper semProjectHelper, IDispatcherService dispatcherService,
            IImageDataService imageDataService, ISemMicroscopeManager microscope, ILayersManagerService layersManagerService,
            SemNavCamManager navCamManager, ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache,
            ProcessingPlannerService processingPlannerService, HtmlOfflineData htmlOfflineData, DataStorageSettings dataStorageSettings,
            HtmlEmailReportManager htmlEmailReportManager)
        {
        }

        /// <summary>
        /// Null from construction until BindXTUISynchronizer runs; the private setter makes that
        /// method the only way to change it.
        /// </summary>
        public IXtuiParametersSynchronizer XtuiSynchronizer { get; private set; }

        /// <summary>
        /// Stores the argument as given, null included, and a second call replaces the first. The
        /// binding is separate because XtuiParametersSynchronizer is created on its own, from the
        /// project helper and an XTUI connection.
        /// </summary>
        public void BindXTUISynchronizer(IXtuiParametersSynchronizer xtuiSynchronizer)
        {
            XtuiSynchronizer = xtuiSynchronizer;
        }
    }

    public class XtuiParametersSynchronizer : IXtuiParametersSynchronizer
    {
        public XtuiParametersSynchronizer(ISemProjectHelper semProjectHelper, IXTUIAPI_Connection xtuiClient)
        {
        }
    }

    public class JobTools
    {
        /// <summary>
        /// Its inputs include the parameters synchronizer, DataStorage, TimeEstimator and the
        /// acquisition manager, so those are created first. JobFactory then takes this instance,
        /// which is why JobsFactory is set afterwards rather than passed in.
        /// </summary>
        public JobTools(IMapsInteroperability mapsInteroperability, ISemParametersSynchronizer synchronizer,
            ISemMicroscopeManager microscope, ILayersManagerService layersManagerService, ISemSettingsService semSettingsService,
            IAcquisitionManager acquisitionManager, ISemProjectHelper semProjectHelper, DataStorageSettings dataStorageSettings,
            DataStorage dataStorage, IFocalReferencePlaneService focalReferencePlaneService, TimeEstimator timeEstimator,
            IJobEstimationStatisticsService jobEstimationStatisticsService)
        {
        }

        /// <summary>
        /// Null until a caller assigns it; the factory can only be attached once both it and this
        /// JobTools exist.
        /// </summary>
        public JobFactory JobsFactory { get; set; }
    }

    public class TimeEstimator
    {
        public TimeEstimator(ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ISemProjectHelper semProjectHelper,
            ISemMicroscopeManager microscope)
        {
        }
    }

    public class SemTileLayerListService : ISemTileLayerListService
    {
        /// <summary>
        /// Takes IJobTypeService and the parameters synchronizer. SbfiJobManager, JobFactory and
        /// others take this list service, and the job-type service receives it back through Bind.
        /// </summary>
        public SemTileLayerListService(ISemProjectHelper semProjectHelper, IJobTypeService jobTypeService,
            ISemParametersSynchronizer synchronizer)
        {
        }
    }

    public class TileLayerRenamingHandler : IDisposable
    {
        public TileLayerRenamingHandler(ISelectionService selectionService, ILayersManagerService layersManagerService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ISemMicroscopeManager microscope,
            IDispatcherService dispatcherService, DataStorageSettings dataStorageSettings)
        {
        }

        public void Dispose()
        {
            // Nothing is held that needs releasing.
        }
    }

    public class JobFactory
    {
        public JobFactory(IMapsInteroperability mapsInteroperability, ISemMicroscopeManager microscope,
            ILayersManagerService layersManagerService, ISemSettingsService semSettingsService, ISemProjectHelper semProjectHelper,
            JobTools jobTools, ISemTileLayerManager tileLayerManager, ISemTileLayerListService tileLayerListService)
        {
        }
    }

    public class SemJobManager
    {
        public SemJobManager(IConfigurationProvider configurationProvider, ILayersManagerService layersManagerService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ISemTileLayerManager tileLayerManager,
            ISemTileLayerListService tileLayerListService)
        {
        }
    }

    public class SbfiJobManager
    {
        /// <summary>
        /// Takes a SemJobManager, so that manager is built first; this one is in turn an input of
        /// AmiraInteroperabilityManager, SemTilesetJobCreator and IJobTypeService.Bind.
        /// </summary>
        public SbfiJobManager(IConfigurationProvider configurationProvider, ISemTileLayerListService tileLayerListService,
            SemJobManager semJobManager, IAcquisitionJobDirector acquisitionJobDirector, ISemMicroscopeManager microscope,
            ISemProjectHelper semProjectHelper, ISemTileLayerManager tileLayerManager)
        {
        }
    }

    public class AmiraInteroperabilityManager
    {
        /// <summary>
        /// Takes host processing, viewer and image services together with the list service,
        /// SbfiJobManager and a SemDataContractResolver, so it comes after all of them in the build
        /// order.
        /// </summary>
        public AmiraInteroperabilityManager(IApplicationService applicationService, IConfigurationProvider configurationProvider,
            ILayersManagerService layersManagerService, IProcessingManagerService processingManagerService,
            ISemProjectHelper semProjectHelper, IImageDataService imageDataService, IViewerService viewerService,
            ISemTileLayerListService tileLayerListService, SbfiJobManager sbfiJobManager, SemDataContractResolver dataContractResolver)
        {
        }
    }

    public class SemTilesetJobCreator
    {
        /// <summary>
        /// Receives the plugin Guid as an argument rather than reading PluginGuidHolder, so the
        /// caller decides which Guid applies.
        /// </summary>
        public SemTilesetJobCreator(IAcquisitionJobDirector acquisitionJobDirector, ILayersManagerService layersManagerService,
            Guid pluginGuid, ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ISemTileLayerManager tileLayerManager,
            ISemTileLayerListService tileLayerListService, SbfiJobManager sbfiJobManager)
        {
        }
    }

    public class SleepModeWatcher
    {
        public SleepModeWatcher(IAcquisitionJobDirector acquisitionJobDirector, ISemMicroscopeManager microscope)
        {
        }
    }

    public class SemHolderAlignService
    {
        /// <summary>
        /// Both serviceFactory and pluginServices are IServiceLocator, so swapping them still
        /// compiles; they must be passed in this order.
        /// </summary>
        public SemHolderAlignService(ISemMicroscopeManager microscope, IServiceLocator serviceFactory, IServiceLocator pluginServices,
            ISystemLockService systemLockService)
        {
        }
    }

    /// <summary>
    /// How the stage moves to a position: for which beam, and with or without position corrections.
    /// </summary>
    public class SemPositionParameters
    {
        /// <summary>
        /// Each call returns a new instance, so callers never share one another's parameters.
        /// </summary>
        public static SemPositionParameters GetAcquisitionNoCorrection(BeamType beamType)
        {
            return new SemPositionParameters();
        }
    }
}
