/*
 * Sets up and runs the scanning-microscope plugin inside the host application, which finds it
 * through MEF exports. The public Initialize merges the plugin styles and then runs a one-time
 * setup. That setup takes services from the host, builds the settings service and the per-layer
 * parameter cache, and checks the license and the microscope connection. It then wires either an
 * online set of managers, job engines and UI or a reduced offline set, and hands tile-set and
 * microscope read delegates to SemApi. Objects that other code may ask for go into pluginList,
 * which GetService and GetServices search. Close, Dispose and the finalizer undo part of this
 * wiring.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Win32;

using Common.SimpleImageProcessing;
using Rendario.Applications.Perseus.Base.Types;
using Rendario.Applications.Perseus.Plugin.SEM.MEA;
using Rendario.Applications.Perseus.Plugin.SEM.Manager;
using Rendario.Applications.Perseus.Plugin.SEM.Manager.HtmlReporting;
using Rendario.Applications.Perseus.Plugin.SEM.Manager.Providers;
using Rendario.Applications.Perseus.Plugin.SEM.Plugin.ControlPlugins.LeftPanel;
using Rendario.Applications.Perseus.Plugin.SEM.Plugin.DataReaders;
using Rendario.Applications.Perseus.Plugin.SEM.ViewModels;
using Rendario.Applications.Perseus.Plugin.SEM.ViewModels.TileSet;
using Rendario.Applications.Perseus.Plugin.SEM.ViewModels.TileSetProperties;
using Rendario.Applications.Perseus.Plugin.SEM.Views;
using Rendario.Applications.Perseus.Plugin.SEM.Views.Settings;
using Rendario.Applications.Perseus.Plugin.SEM.Views.TileSetProperties;
using Rendario.Types;
using Maps.Common;
using Maps.Common.PerseusBase;
using Maps.Common.PerseusBase.Settings;
using Maps.Common.Services;
using Maps.Common.Services.Metadata.Interfaces;
using Maps.Common.Utils.TfsImageMatrix;
using Maps.Licensing.Interfaces;
using Maps.LoggingService;
using Maps.Plugin.SEM.API;
using Maps.Plugin.SEM.API.Services;
using Maps.Plugin.SEM.API.Types;
using Maps.Plugins.DataTypes;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Controls;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Interfaces.Services.DialogService;
using Maps.Plugins.Interfaces.Services.JobControl;
using Maps.Plugins.Interfaces.Services.JobEstimationStatisticsService;
using Maps.Plugins.Interfaces.Services.TfsDataReaderService;
using Maps.Plugins.Interfaces.Services.ViewLookupService;
using Maps.Plugins.Interfaces.Workflow;
using Maps.Plugins.Services.Layers.DataCache;
using Maps.Plugins.Services.Services.ApplicationService;
using Maps.Plugins.ViewModels;
using Maps.Plugins.ViewModels.Interfaces;
using Maps.Plugins.ViewModels.Messaging;
using Maps.UI.ViewModels;
using Plugin.SEM.Infrastructure;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Model.Project;
using Plugin.SEM.Model.Project.DataContractResolvers;
using SystemInterface.IO;
using SystemWrapper.IO;
using BraroTec.Ppk.CommonImaging;
using XTUI_MAPS.ClientProxy;
using XTUI_MAPS.Interfaces;
using Performance = Plugin.SEM.Infrastructure.Performance;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    /// <summary>
    /// InheritedExport makes MEF export this class and any subclass as IPluginFactory. The plain
    /// Export also lets importers ask for the concrete SemPlugin type.
    /// </summary>
    [InheritedExport(typeof(IPluginFactory))]
    [Export(typeof (SemPlugin))]
    public class SemPlugin : IPluginFactory, IServiceLocator, IPluginDescriptor, IWorkflowFactory, IDisposable
    {
        /// <summary>
        /// Guards the private Initialize. It is set before any setup work, so a second call returns
        /// at once even if the first call threw part way through.
        /// </summary>
        private bool initialized;
        private IServiceLocator serviceFactory;
        /// <summary>
        /// Registry behind GetService and GetServices. Both scan it in insertion order, so for
        /// GetService the first object added that matches a type wins, and the order of the Add
        /// calls below decides which instance callers get.
        /// </summary>
        private List<object> pluginList = new List<object>();
        private readonly object tileSetSyncObject = new object();

        private ISelectionService selectionService; 
        private IDispatcherService dispatcherService;
        /// <summary>
        /// Stays null unless the plugin is online, the license is active and
        /// CheckCommunicationWithMicroscope finds a microscope. Many managers and view models are
        /// built with this field while it may still be null, and Active reports whether it was set.
        /// </summary>
        private SemMicroscopeManager microscope; 
        private ISemTileLayerManager semTileLayerManager;
        private ReducedAreaManager semReducedAreaManager;
        private PostAcquisitionsManager postAcquisitionsManager;

        private IConfigurationProvider configurationProvider;
        private ISemSettingsService semAppSettingsService;
        private IProcessingStatusService processingStatusService;
        private SemDataContractResolver dcr;

        /// <summary>
        /// Per-layer store of acquisition parameters keyed by this plugin's guid. SetupOwnedLayers
        /// treats a null result from GetParameters as a layer this plugin does not own.
        /// </summary>
        private ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache;
        private ILayersManagerService layersManagerService;
        private IApplicationService applicationService;
        private ILayerLockService layerLockService;

        private ILicenseService licenseService;
        private IAcquisitionManager acquisitionManager;
        private IDialogService dialogService;
        private IFocalReferencePlaneService focalReferencePlaneService;
        private IZStackBrowserService zStackBrowserService;
        private IAcquisitionJobDirector acquisitionJobDirector;
        private IJobDirectorService jobDirectorService;
        private IJobControlPostAcquisitionService jobControlPostAcquisitionService;
        private IJobControlTimeEstimationService jobControlTimeEstimationService;
        private ITileLayerCollectionSyncService tileLayerCollectionSyncService;
        private IJobEstimationStatisticsService jobEstimationStatisticsService;
        private IMailService mailService;
        private IViewerService viewerService;
        private IMetadataService metadataService;
        private IImageDataService imageDataService;

        private TileSetControl tileSetControl;
        private FocusOptionsView focusOptionsView;
        private AdvancedAcquisitionSettingsView advancedAcquisitionSettingsView;
        private NotificationSettingsView notificationSettingsView;
        private AutofunctionsView autofunctionsView;
        private EnergySetupView energySetupView;
        private ProcessingSetupView processingSetupView;

        private RightPanelView rightPanelView;
        private ZStackEnergiesView zStackEnergiesView;

        private IProcessingManagerService processingManagerService;
        private SemProcessingManager processingManager;
        private ProcessingPlannerService processingPlannerService;
        private AmiraInfoGenerator amiraInfoGenerator;

        private PluginPanelViewModel pluginPanelViewModel;
        private PluginMainMenuViewModel pluginMainMenuViewModel;
        private ViewerContextMenuViewModel viewerContextMenuViewModel;
        private LayerTreeTileLayerContextMenuViewModel layerTreeTileLayerContextMenuViewModel;
        private RightPanelViewModel rightPanelViewModel;

        private UiCorrectionService uiCorrectionService;
        private SemZStackService semZStackService;
        private AutofunctionsManager autofunctionsManager;
        private TemplateManager templateManager;

        private SemNavCamManager navCamMgr;
        private AmiraInteroperabilityManager amiraInteroperabilityManager;
        private SemTileLayerListService semTileLayerListService;
        private ITileSetTemplatesService templateService;
        private TileLayerRenamingHandler semTileLayerRenamingHandler;
        private JobTools jobtools;
        private ReducedAreaToAnnotationLayerSynchronizer reducedAreaToAnnotationLayerSynchronizer;
        private LayerToReducedAreaLink layerToReducedAreaLink;
        private IJobTypeService jobTypeService;
        private ISemProjectHelper semProjectHelper;
        private IMapsInteroperability mapsInteroperability;
        /// <summary>
        /// Created only on the volume-scope path in CreatePluginPrerequisities. Otherwise it stays
        /// null and is passed as null to the main menu and project menu view models.
        /// </summary>
        private HtmlReportManager htmlReportManager;
        /// <summary>
        /// Set only by StartCommunicationWithXtui_IfNeeded, and only when online with the config
        /// file present. Otherwise this field and xtuiSynchronizer stay null and are handed to view
        /// models as null.
        /// </summary>
        private IXTUIAPI_Connection xtuiclient;
        private IXtuiParametersSynchronizer xtuiSynchronizer;
        /// <summary>
        /// Assigned a SemParametersSynchronizer in StartWithMicroscope.
        /// StartCommunicationWithXtui_IfNeeded casts it back to that type, so that method must run
        /// after StartWithMicroscope.
        /// </summary>
        private ISemParametersSynchronizer synchronizer;
        private MapsJobEngineAdapter mapsJobEngineAdapter;
        private HtmlEmailReportManager htmlEmailReportManager;
        private SemTilesetJobCreator jobCreator;
        /// <summary>
        /// Built on the volume-scope path only. When left null it is still passed to the parameters
        /// synchronizer and to the main menu view model.
        /// </summary>
        private HtmlOfflineData HTMLOfflineData;
        private LayersSynchronizer layersSynchronizer;

        private DataStorageSettings dataStorageSettings;
        private DataStorage dataStorage;

        /// <summary>
        /// Filled by CreateWorkflow and returned as-is by GetWorkflows. It is replaced with a new
        /// empty list at the start of setup, so it is null before Initialize.
        /// </summary>
        private IList<IWorkflow> volumescopeWorkflows;
        private SemPositionReader semPositionReader;
        /// <summary>
        /// Makes Dispose run OnDispose at most once.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Host entry point. The style dictionary is merged into the application resources before
        /// any view is built in InitializeUi, so views created there can resolve the shared styles.
        /// This requires Application.Current to exist, as it does in a running WPF application.
        /// </summary>
        public void Initialize(IServiceLocator serviceFactory)
        {
            //Load define global styles
            ResourceDictionary rd = new ResourceDictionary();
            // A pack URI that loads a XAML resource dictionary from the views assembly. If that
            // resource is absent, the failure surfaces when the dictionary loads.
            rd.Source = new Uri("pack://application:,,,/Rendario.Applications.Perseus.Plugin.SEM.Views;component/Styles/SemStyles.xaml", UriKind.RelativeOrAbsolute);
            Application.Current.Resources.MergedDictionaries.Add(rd);

            // The public path always asks for UI; the private overload's withUi flag allows setup
            // without views.
            Initialize(serviceFactory, true);
        }

        /// <summary>
        /// Order matters throughout. Core services come first, then the settings and cache, then
        /// the microscope check, then the prerequisites that take the microscope (or null), then
        /// the online or offline branch. The internal objects come last because they need the tile
        /// layer manager that either branch creates.
        /// </summary>
        private void Initialize(IServiceLocator serviceFactory, bool withUi)
        {
            if (initialized)
            {
                return;
            }
            // Setting the flag before the work means a failure later in setup is not retried on a
            // second call.
            initialized = true;

            // Performance logging, the logging adapter and the image-processing diagnostics hook
            // are set up before the rest of setup runs.
            ConfigureLoggingObjects();
            Log.Trace(this, "[+] Plugin SEM Initialization");

            ConfigureStates();

            // Offline runs leave this null for everything below; only
            // CheckCommunicationWithMicroscope can replace it.
            microscope = null;
            volumescopeWorkflows = new List<IWorkflow>();
            // Must precede CreateBasicInternalPluginObjects, which reads serviceFactory and
            // configurationProvider stored here.
            GetCoreServices(serviceFactory);
            CreateBasicInternalPluginObjects();

            SemMetadataProvider semMetadataProvider = new SemMetadataProvider();
            // The layer metadata provider is built on top of the general provider just created.
            // Both are then registered with the host metadata service.
            SemLayerMetadataProvider semLayerMetadataProvider = new SemLayerMetadataProvider(semMetadataProvider, imageDataService, new FileWrap(), layersManagerService, configurationProvider);
            metadataService.AddProvider(semMetadataProvider);
            metadataService.AddProvider(semLayerMetadataProvider);

            // Unsubscribed again in Close.
            viewerService.PreviewRotationAngle += ViewerService_PreviewRotationAngle;

            // Both the static Online flag and an activated VolumeScope license are needed. If
            // either is false, the connection check is skipped, licensedAndConnected stays false
            // and the offline branch below runs.
            var onLineMode = SemMicroscopeManager.Online && licenseService.GetLicense(LicenseOptionName.VolumeScope).IsActivated;
            bool licensedAndConnected = false;
            if (onLineMode)
            {
                // A true result also means microscope has been created and added to pluginList.
                licensedAndConnected = CheckCommunicationWithMicroscope();
                if (licensedAndConnected)
                {
                    Log.Info(this, "   Scanning Electron Microscope CONNECTED.");
                }
                else
                {
                    Log.Warning(this, "   Scanning Electron Microscope NOT CONNECTED.");
                }
            }

            // Runs after the connection check so that the managers built there receive the
            // microscope instance, or null when offline.
            CreatePluginPrerequisities();

            var semTileSetInfo = new SemTileSetInfo();
            // Registers five delegates, read later through SemApi: dwell time, limits and
            // acquisition parameters by tile-set id, and parameters and a copied parameter pair by
            // template. Each delegate checks that the layer or template belongs to this plugin and
            // throws InvalidOperationException otherwise.
            semTileSetInfo.RegisterSemTileSetReads(
                (tileSetId) =>
                {
                    // The as-cast yields null both for an unknown id and for a layer that is not a
                    // tile layer, and CanServe then decides about that null.
                    var tileLayer = layersManagerService.FindLayer(tileSetId) as ITileLayer;
                    if (semTileLayerManager.CanServe(tileLayer))
                    {
                        // The dwell time is read in microseconds. For example, a stored dwell time
                        // of 3 µs is returned as the number 3.
                        return tileLayerDataCache.GetParameters(tileLayer).DwellTime.GetValue(Rendario.Types.TimeUnit.MicroSeconds);
                    }
                    else
                        throw new InvalidOperationException("Tile set not found or owned by the SEM plugin. Cannot gather dwell time information from it.");
                },
                (tileSetId) =>
                {
                    var tileLayer = layersManagerService.FindLayer(tileSetId) as ITileLayer;
                    if (semTileLayerManager.CanServe(tileLayer))
                    {
                        // A limits object of another type becomes null here, so the delegate
                        // returns null rather than throwing.
                        var limits = semTileLayerManager.GetLimits(tileLayer) as SemTileLayerLimits;
                        return limits != null ? new SemApiTileLayerLimits(limits) : null;
                    }
                    else
                        throw new InvalidOperationException("Tile set not found or owned by the SEM plugin. Cannot gather limits information from it.");
                },
                (tileSetId) =>
                {
                    var tileLayer = layersManagerService.FindLayer(tileSetId) as ITileLayer;
                    if (semTileLayerManager.CanServe(tileLayer))
                    {
                        var parameters = tileLayerDataCache.GetParameters(tileLayer);
                        return new SemApiAcquisitionParameters(parameters);
                    }
                    else
                        throw new InvalidOperationException("Tile set not found or owned by the SEM plugin. Cannot gather acqusition parameters information from it.");
                },
                (template) =>
                {
                    if (templateManager.CanServe(template))
                    {
                        // If the template's plugin parameters are not ISemAcquisitionParameters,
                        // the cast yields null and that null is what gets wrapped.
                        var parameters = template.PluginParametersObject as ISemAcquisitionParameters;
                        return new SemApiAcquisitionParameters(parameters);
                    }
                    else
                        throw new InvalidOperationException("Template not found or owned by the SEM plugin. Cannot gather acqusition parameters information from it.");
                },
                (template) =>
                {
                    if (templateManager.CanServe(template))
                    {
                        // A new SemAcquisitionParameters is filled with CopyFrom. The returned API
                        // wrapper sits over this new instance, not over the template's own
                        // parameters object, and both are handed back as a tuple.
                        var hardCopy = new SemAcquisitionParameters();
                        hardCopy.CopyFrom(template.PluginParametersObject as ISemAcquisitionParameters);
                        var hardCopyApiParameters = new SemApiAcquisitionParameters(hardCopy);
                        return (hardCopy, hardCopyApiParameters);
                    }
                    else
                        throw new InvalidOperationException("Template not found or owned by the SEM plugin. Cannot gather acqusition parameters information from it.");
                });

            // These defaults have no reads or actions registered. In the offline branch they are
            // passed to SemApi in that state.
            var microscopeState = new MicroscopeState();
            var autoFunctionsService = new ExternalAutoFunctionsService();
            if (licensedAndConnected)
            {
                // Creates the tile layer manager, synchronizer and job tools that the next three
                // calls depend on. Layer creation handlers use semTileLayerManager, the XTUI
                // binding casts synchronizer, and InitializeUi needs the job tools and engine
                // adapter.
                StartWithMicroscope();
                CreateLayerCreationService();
                applicationService.CurrentProjectChanged += CurrentProjectChanged;
                // Runs before InitializeUi so that xtuiSynchronizer, if one is created, is already
                // set when the view models receive it.
                StartCommunicationWithXtui_IfNeeded();
                if (withUi)
                    InitializeUi(semTileLayerManager, this, true);

                // The lambdas read the microscope on each call, so SemApi callers get the current
                // high voltage and model rather than values captured at startup.
                microscopeState.RegisterStateReads(
                    () => microscope.GetBeamHighVoltage(BeamType.Electron),
                    () => microscope.MicroscopeModel);

                // The first action moves the stage with the electron-beam acquisition positioning
                // that applies no correction. The second grabs a reduced-area image with the given
                // location, resolutions and dwell time.
                var commonAutoFunctionActions = new CommonAutoFunctionActions(
                    (position) =>
                    {
                        microscope.Stage.MoveTo(position, SemPositionParameters.GetAcquisitionNoCorrection(BeamType.Electron));
                    },
                    (reduceAreaLocation, fullFovResolution, reducedAreaResolution, dwellTime) => microscope.GrabReducedAreaImage(
                            reduceAreaLocation, fullFovResolution, reducedAreaResolution, dwellTime));

                // A fresh service receives the microscope-backed actions and replaces the default
                // instance created above; only this one reaches SemApi on the online path.
                autoFunctionsService = new ExternalAutoFunctionsService();
                autoFunctionsService.InjectCommonAutoFunctionActions(commonAutoFunctionActions);
            }
            else
            {
                // Offline, no tile layer create or copy handlers are registered and no XTUI
                // connection is attempted. The tile layer manager is still built, with null for
                // its microscope-dependent arguments.
                StartWithoutMicroscope();
                applicationService.CurrentProjectChanged += CurrentProjectChanged;
                if (withUi)
                    InitializeUi(semTileLayerManager, this, false);
            }

            // Runs on both paths, so SemApi always gets a state object, the tile-set delegates and
            // an auto-functions service, even if they have nothing to call.
            SemApi.InjectDynamicHandlers(microscopeState, semTileSetInfo, autoFunctionsService);

            // Placed after the branch because SemZStackService needs semTileLayerManager, which
            // only the branch methods create.
            CreateInternalPluginObjects();

            //Register HolderProvider for provide holder information
            pluginList.Add(new SemHolderProvider(this));

            Log.Trace(this, "[-] Plugin SEM Initialization");
        }

        /// <summary>
        /// While a microscope is connected, the proposed preview rotation angle is cleared.
        /// Otherwise the event arguments are left untouched.
        /// </summary>
        private void ViewerService_PreviewRotationAngle(object sender, PreviewViewerRotationEventArgs e)
        {
            if (microscope != null && microscope.IsConnected)
                e.Angle = null;
        }

        /// <summary>
        /// Stores the locator for later lookups and caches each host service in a field. The rest
        /// of setup reads these fields instead of querying again, apart from InitializeUi and
        /// CreateWorkflow.
        /// </summary>
        private void GetCoreServices(IServiceLocator serviceFactory)
        {
            Log.Trace(this, "    GetCoreServices");
            this.serviceFactory = serviceFactory;
            dispatcherService = serviceFactory.GetService<IDispatcherService>();
            configurationProvider = serviceFactory.GetService<IConfigurationProvider>();
            layersManagerService = serviceFactory.GetService<ILayersManagerService>();
            layerLockService = serviceFactory.GetService<ILayerLockService>();
            licenseService = serviceFactory.GetService<ILicenseService>();
            applicationService = serviceFactory.GetService<IApplicationService>();
            selectionService = serviceFactory.GetService<ISelectionService>();
            processingManagerService = serviceFactory.GetService<IProcessingManagerService>();
            dialogService = serviceFactory.GetService<IDialogService>();
            templateService = serviceFactory.GetService<ITileSetTemplatesService>();
            acquisitionJobDirector = serviceFactory.GetService<IAcquisitionJobDirector>();
            focalReferencePlaneService = serviceFactory.GetService<IFocalReferencePlaneService>();
            zStackBrowserService = serviceFactory.GetService<IZStackBrowserService>();
            jobControlPostAcquisitionService = serviceFactory.GetService<IJobControlPostAcquisitionService>();
            jobControlTimeEstimationService = serviceFactory.GetService<IJobControlTimeEstimationService>();
            tileLayerCollectionSyncService = serviceFactory.GetService<ITileLayerCollectionSyncService>();
            jobEstimationStatisticsService = serviceFactory.GetService<IJobEstimationStatisticsService>();
            viewerService = serviceFactory.GetService<IViewerService>();
            metadataService = serviceFactory.GetService<IMetadataService>();
            imageDataService = serviceFactory.GetService<IImageDataService>();

            // The grid detection service is activated for this plugin's guid but is not kept in a
            // field.
            var gridDetectionService = serviceFactory.GetService<IGridDetectionService>();
            gridDetectionService.Activate(PluginGuid);
        }

        /// <summary>
        /// The data contract resolver created here is shared by the settings service, the cache and
        /// the later managers. Both objects go first into pluginList, so they are what GetService
        /// finds first for their types.
        /// </summary>
        private void CreateBasicInternalPluginObjects()
        {
            Log.Trace(this, "    CreateBasicInternalPluginObjects");

            dcr = new SemDataContractResolver();
            semAppSettingsService = new SemSettingsService(configurationProvider, dcr);
            pluginList.Add(semAppSettingsService);

            // The cache is keyed by PluginGuid, which ties stored parameters to this plugin.
            tileLayerDataCache = new TileLayerDataCache<SemAcquisitionParameters>(PluginGuid, serviceFactory, dcr);
            pluginList.Add(tileLayerDataCache);
        }

        /// <summary>
        /// Builds the objects that both the online and offline paths need. Several of them receive
        /// microscope, which is null when offline.
        /// </summary>
        private void CreatePluginPrerequisities()
        {
            Log.Trace(this,"    CreatePluginPrerequisities");

            // Takes the microscope as it stands at this point, which may be null.
            uiCorrectionService = new UiCorrectionService(microscope, selectionService, tileLayerDataCache);
            layerToReducedAreaLink = new LayerToReducedAreaLink();

            semReducedAreaManager = new ReducedAreaManager(serviceFactory, layersManagerService, tileLayerDataCache, layerToReducedAreaLink);
            pluginList.Add(semReducedAreaManager);

            Log.Trace(this, "    Initialize Acquisition Manager");
            // The acquisition manager goes into pluginList; the online path also attaches it to
            // the microscope later.
            acquisitionManager = new AcquisitionManager(microscope, semAppSettingsService);
            pluginList.Add(acquisitionManager);
            
            Log.Trace(this, "    Initialize AutofunctionsManager");
            // The autofunctions manager is kept in a field but not added to pluginList, so
            // GetService does not return it.
            autofunctionsManager = new AutofunctionsManager(layersManagerService, semReducedAreaManager, microscope, acquisitionManager, semAppSettingsService, focalReferencePlaneService, templateService);

            jobDirectorService = new JobDirectorService(acquisitionJobDirector);
            mailService = new MailService();

            mapsInteroperability = new MEA.MapsInteroperability(serviceFactory);
            // The storage settings draw on the interoperability wrapper's application,
            // configuration and image data services. The last constructor argument is passed as
            // null.
            dataStorageSettings = new DataStorageSettings(mapsInteroperability.ApplicationService,
                mapsInteroperability.ConfigurationProvider, layersManagerService, mapsInteroperability.MapsImageDataService, null);
            
            // The project helper gathers most shared services into one object. It also exposes the
            // JobTypeService that the rest of the plugin uses.
            semProjectHelper = new SemProjectHelper(
                configurationProvider, applicationService, tileLayerDataCache, mapsInteroperability, semReducedAreaManager, templateService,
                semAppSettingsService, microscope, jobDirectorService, layersManagerService, dcr, serviceFactory.GetService<IEventAggregator>(), autofunctionsManager, mailService);
            
            // Also registered in the global MapsServices registry and, two lines below, in
            // SemProjectHelperAccess, so code that cannot reach this plugin's locator can still
            // get the same helper.
            Maps.Common.Services.MapsServices.Current.AddService(semProjectHelper);

            dataStorage = new DataStorage(dataStorageSettings);

            SemProjectHelperAccess.Set(semProjectHelper);
            pluginList.Add(semProjectHelper.JobTypeService);

            layerToReducedAreaLink = new LayerToReducedAreaLink();

            // The same instance is reached as jobTypeService and as
            // semProjectHelper.JobTypeService. Close disposes it through the helper and OnDispose
            // disposes it through this field.
            jobTypeService = semProjectHelper.JobTypeService;
            
            // The null-conditional check matters for the offline case, where no microscope exists
            // to receive the job type service.
            if (microscope != null)
                microscope.JobTypeService = jobTypeService;
            
            // jobTypeService is the same object as semProjectHelper.JobTypeService, which was
            // already added above, so it is added only when pluginList does not hold it yet and
            // GetServices yields it once.
            if (!pluginList.Contains(jobTypeService))
                pluginList.Add(jobTypeService);

            processingStatusService = new ProcessingStatusService(
                processingManagerService, tileLayerDataCache, layersManagerService, semProjectHelper,
                selectionService);
            pluginList.Add(processingStatusService); 

            //Volumescope only services
            if (microscope?.IsVolumeScope ?? false)
            {
                var spaceEstimator = new SpaceEstimator(tileLayerDataCache, semProjectHelper, imageDataService);
                htmlReportManager = new HtmlReportManager(applicationService, configurationProvider,
                    layersManagerService, mapsInteroperability.MapsImageDataService, tileLayerDataCache, semProjectHelper, 
                    microscope, spaceEstimator);

                htmlEmailReportManager = new HtmlEmailReportManager(semProjectHelper, htmlReportManager);
                pluginList.Add(htmlEmailReportManager);
                HTMLOfflineData = new HtmlOfflineData(semProjectHelper, dataStorageSettings);
            }

            // StartWithMicroscope and StartWithoutMicroscope each assign a new TemplateManager
            // built from the same kinds of arguments. From then on the field holds that later
            // instance.
            templateManager = new TemplateManager(
                microscope, licenseService, jobTypeService, semProjectHelper, templateService, autofunctionsManager, tileLayerDataCache, semReducedAreaManager, dcr);

            //Create And Register Synchronizer
            var semCollectionSynchronizer = new SemTileLayerCollectionSynchronizer(tileLayerDataCache, layerToReducedAreaLink, semReducedAreaManager);
            // Registered with the host's collection sync service, which calls it when tile layer
            // collections are synchronised.
            tileLayerCollectionSyncService.RegisterLayerCollectionSynchronizer(semCollectionSynchronizer);
        }

        /// <summary>
        /// The position reader is registered with the host data reader service even when the
        /// microscope passed to it is null.
        /// </summary>
        private void CreateInternalPluginObjects()
        {
            Log.Trace(this, "    CreateInternalPluginObjects");
            var tfsDataReaderService = serviceFactory.GetService<ITfsDataReaderService>();
            semPositionReader = new SemPositionReader(microscope);
            tfsDataReaderService.RegisterValueReader(semPositionReader);

            semZStackService = new SemZStackService(semProjectHelper, zStackBrowserService, processingStatusService, semTileLayerManager);
            // The layers synchronizer is built from the layer manager and the parameter cache and
            // held in a field.
            layersSynchronizer = new LayersSynchronizer(layersManagerService, tileLayerDataCache);
        }

        /// <summary>
        /// Relies on semAppSettingsService and tileLayerDataCache already existing from
        /// CreateBasicInternalPluginObjects. When SDB reports no microscope, microscope stays null
        /// and the method returns false.
        /// </summary>
        private bool CheckCommunicationWithMicroscope()
        {
            Log.Trace(this, "    CheckCommunicationWithMicroscope");
            if (!SDB.IsMicroscopeAvailable())
            {
                return false;
            }

            microscope = new SemMicroscopeManager(serviceFactory, semAppSettingsService, this, tileLayerDataCache);
            pluginList.Add(microscope);

            return true;
        }

        /// <summary>
        /// Builds the online managers in dependency order. The processing manager feeds the
        /// planner, and both feed the parameters synchronizer and the tile layer manager. The job
        /// factory, job managers, job creator and engine adapter come after the tile layer manager
        /// because they take it as an argument.
        /// </summary>
        private void StartWithMicroscope()
        {
            reducedAreaToAnnotationLayerSynchronizer = new ReducedAreaToAnnotationLayerSynchronizer(
                selectionService, tileLayerDataCache, layersManagerService, layerToReducedAreaLink, microscope, dispatcherService, jobTypeService);

            // Without a navigation camera, navCamMgr stays null and is passed as null to the
            // synchronizer, toolbar and main menu.
            if (microscope.Imaging.NavCamAvailable)
            {
                Log.Trace(this,"    Navigation camera [available]");
                navCamMgr = new SemNavCamManager(imageDataService, acquisitionJobDirector, dialogService, microscope);
            }

            microscope.AcquisitionManager = acquisitionManager;

            Log.Trace(this, "    Initialize Z-Stack Browser Service (PlaneStatusProvider)");
            // Assigns the plane status provider the Z-stack browser will query, built on the
            // project helper and processing status service.
            zStackBrowserService.PlaneStatusProvider = new PlaneStatusProvider(zStackBrowserService, semProjectHelper, processingStatusService);

            Log.Trace(this, "    Initialize Processing Manager");
            processingManager = new SemProcessingManager(processingManagerService, tileLayerDataCache, layersManagerService, dataStorageSettings, semProjectHelper);

            Log.Trace(this, "    Initialize Processing Planner Service");
            processingPlannerService = new ProcessingPlannerService(processingManager, semProjectHelper, dataStorageSettings);

            // The info-file generator exists only while that processing setting is enabled at
            // startup. A change to the setting later does not create or remove it here.
            if (semProjectHelper.SemSettingsService.Settings.Processing.GenerateAmiraInfoFiles)
            {
                Log.Trace(this, "    Initialize Amira Info Files Generator");
                amiraInfoGenerator = new AmiraInfoGenerator(
                    applicationService, configurationProvider, semProjectHelper, dataStorageSettings);
            }

            Log.Trace(this, "    Initialize ParameterSynchronizer");
            // Receives HTMLOfflineData and htmlEmailReportManager, which are null unless the
            // microscope is a volume scope.
            synchronizer = new SemParametersSynchronizer(semProjectHelper, mapsInteroperability.MapsDispatcherService,
                mapsInteroperability.MapsImageDataService, microscope, mapsInteroperability.LayersManagerService, navCamMgr,
                tileLayerDataCache, processingPlannerService, HTMLOfflineData, dataStorageSettings, htmlEmailReportManager);

            Log.Trace(this, "    Initialize JobTools");
            jobtools = new JobTools(mapsInteroperability, synchronizer, microscope, layersManagerService,
                semAppSettingsService, acquisitionManager, semProjectHelper, dataStorageSettings, dataStorage, focalReferencePlaneService,
                new TimeEstimator(tileLayerDataCache, semProjectHelper, microscope), jobEstimationStatisticsService);

            Log.Trace(this, "    Initialize SemTileLayerListService");
            semTileLayerListService = new SemTileLayerListService(semProjectHelper, semProjectHelper.JobTypeService, this.synchronizer);

            Log.Trace(this, "    Initialize TileLayerRenamingHandler");
            semTileLayerRenamingHandler = new TileLayerRenamingHandler(selectionService, layersManagerService, tileLayerDataCache, microscope, dispatcherService, dataStorageSettings);

            Log.Trace(this, "    Initialize TemplateManager");
            templateManager = new TemplateManager(
                microscope, licenseService, semProjectHelper.JobTypeService, semProjectHelper, templateService, autofunctionsManager, tileLayerDataCache, semReducedAreaManager, dcr);
            
            Log.Trace(this, "    Initialize TileLayer Manager");
            semTileLayerManager = new SemTileLayerManager(microscope, serviceFactory, semAppSettingsService, jobTypeService, tileLayerDataCache, layersManagerService,
                semReducedAreaManager, dataStorageSettings, processingManager, processingPlannerService, semTileLayerListService, semProjectHelper, focalReferencePlaneService,
                templateManager, templateService, autofunctionsManager, zStackBrowserService, processingStatusService, dcr, jobControlTimeEstimationService);

            pluginList.Add(semTileLayerManager);

            Log.Trace(this, "    Initialize JobFactory");
            // JobTools was built before the tile layer manager existed, so its job factory is
            // attached here, once semTileLayerManager can be passed in.
            jobtools.JobsFactory = new JobFactory(mapsInteroperability, microscope, layersManagerService,
                semAppSettingsService, semProjectHelper, jobtools, semTileLayerManager, semTileLayerListService);

            Log.Trace(this, "    Initialize SEMJobManager");
            var semJobManager = new SemJobManager(configurationProvider, layersManagerService,
                tileLayerDataCache, semTileLayerManager, semTileLayerListService);
            pluginList.Add(semJobManager);

            Log.Trace(this, "    Initialize SBFIJobManager");
            var sbfiJobManager = new SbfiJobManager(configurationProvider, semTileLayerListService,
                semJobManager, acquisitionJobDirector, microscope, semProjectHelper, semTileLayerManager);
            pluginList.Add(sbfiJobManager);

            Log.Trace(this, "    Initialize AmiraInteroperabilityManager");
            amiraInteroperabilityManager = new AmiraInteroperabilityManager(
                applicationService, configurationProvider, layersManagerService, processingManagerService, semProjectHelper,
                mapsInteroperability.MapsImageDataService, viewerService, 
                semTileLayerListService, sbfiJobManager, dcr);

            Log.Trace(this, "    Initialize JobCreator");
            jobCreator = new SemTilesetJobCreator(acquisitionJobDirector, layersManagerService, PluginGuid,
                tileLayerDataCache, semTileLayerManager, semTileLayerListService, sbfiJobManager);
            pluginList.Add(jobCreator);

            Log.Trace(this, "    Initialize MapsJobsEngineAdapter");
            mapsJobEngineAdapter = new MapsJobEngineAdapter(serviceFactory, jobtools, microscope, synchronizer, semProjectHelper);
            // Binds the job type service to the list service and the serial-sectioning job manager
            // after both exist.
            semProjectHelper.JobTypeService.Bind(semTileLayerListService, sbfiJobManager);
            // Registers the adapter as a job engine with the host, and also puts it in pluginList
            // so GetService can return it.
            serviceFactory.GetService<IAddJobEngineService>().AddJobEngine(mapsJobEngineAdapter);
            pluginList.Add(mapsJobEngineAdapter);
            pluginList.Add(new JobDetailsControlProvider(semTileLayerListService, semProjectHelper));
            pluginList.Add(new SemAnalyticsConsumer(microscope));

            // The watcher is not stored; whatever it does comes from what its constructor wires
            // up.
            new SleepModeWatcher(acquisitionJobDirector, microscope);

            Log.Trace(this, "    Initialize Holder Service");
            pluginList.Add(new SemHolderAlignService(microscope, serviceFactory, this, serviceFactory.GetService<ISystemLockService>()));

            // Runs last on the online path, once the settings service has its defaults loaded.
            SetHistogramDefaultsIfNeeded();
        }
        
        /// <summary>
        /// Same roles as the online path, with null wherever a microscope-backed collaborator would
        /// go: the synchronizer's microscope, processing manager, planner, list service and focal
        /// reference plane service.
        /// </summary>
        private void StartWithoutMicroscope()
        {
            reducedAreaToAnnotationLayerSynchronizer = new ReducedAreaToAnnotationLayerSynchronizer(
                selectionService, tileLayerDataCache, layersManagerService, layerToReducedAreaLink, null, dispatcherService, jobTypeService);

            Log.Trace(this, "    Initialize TemplateManager");
            templateManager = new TemplateManager(
                microscope, licenseService, semProjectHelper.JobTypeService, semProjectHelper, templateService, autofunctionsManager, tileLayerDataCache, semReducedAreaManager, dcr);

            Log.Trace(this, "    Initialize TileLayer Manager");
            semTileLayerManager = new SemTileLayerManager(null, serviceFactory, semAppSettingsService, jobTypeService, tileLayerDataCache, layersManagerService,
                semReducedAreaManager, dataStorageSettings, null, null, null, semProjectHelper, null,
                templateManager, templateService, autofunctionsManager, zStackBrowserService, processingStatusService, dcr, jobControlTimeEstimationService);

            pluginList.Add(semTileLayerManager);
        }

        /// <summary>
        /// Fills only the histogram tails the user has not set. For example, with WhiteTailSet
        /// false and DefaultWhiteTailPercent 0.5, WhiteTailPercent becomes 0.5f while a black tail
        /// already set stays as it is. A null settings object skips everything.
        /// </summary>
        private void SetHistogramDefaultsIfNeeded()
        {
            Log.Trace(this, "    SetHistogramDefaultsIfNeeded");
            var histogramSettings = applicationService.GetSettings<IHistogramSettings>();
            if (histogramSettings != null)
            {
                if (!histogramSettings.WhiteTailSet)
                {
                    histogramSettings.WhiteTailPercent = (float)semAppSettingsService.Settings.DefaultWhiteTailPercent;
                }
                if (!histogramSettings.BlackTailSet)
                {
                    histogramSettings.BlackTailPercent = (float)semAppSettingsService.Settings.DefaultBlackTailPercent;
                }
            }
        }

        /// <summary>
        /// Registers the create and copy handlers under this plugin's guid, so the host routes tile
        /// layer creation for this plugin to the handlers below. Only the online path calls it.
        /// </summary>
        private void CreateLayerCreationService()
        {
            Log.Trace(this, "    CreateLayerCreationService");
            var tileLayerCreationService = serviceFactory.GetService<ITileLayerCreationService>();

            tileLayerCreationService.RegisterTileCreateHandler(PluginGuidHolder.Guid, CreateTileLayerHandler);
            tileLayerCreationService.RegisterTileCopyHandler(PluginGuidHolder.Guid, CreateTileLayerCopyHandler);
        }

        /// <summary>
        /// Does nothing unless Online is set. The config file is looked for next to the executing
        /// assembly; if it is missing, a warning is logged and xtuiclient and xtuiSynchronizer stay
        /// null.
        /// </summary>
        private void StartCommunicationWithXtui_IfNeeded()
        {
            Log.Trace(this, "   StartCommunicationWithXTUI()");
            if (SemMicroscopeManager.Online)
            {
                string configfilename = "Rendario.Applications.Perseus.Plugin.SEM.Manager.dll.config";
                string configfile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), configfilename);

                if (File.Exists(configfile))
                {
                    var xtuiSettings = semAppSettingsService.Settings.XtuiSettings;

                    // The connection uses the address and port from the stored XTUI settings. The
                    // watchdog started here is stopped in Close.
                    xtuiclient = new XTUIAPI_Connection(configfile, xtuiSettings.ServiceAddress, xtuiSettings.ServicePort);
                    xtuiclient.StartConnectionWatchdog();

                    // The XTUI synchronizer is bound into the parameters synchronizer through a
                    // cast to SemParametersSynchronizer, the type StartWithMicroscope assigned.
                    xtuiSynchronizer = new XtuiParametersSynchronizer(semProjectHelper, xtuiclient);
                    (synchronizer as SemParametersSynchronizer).BindXTUISynchronizer(xtuiSynchronizer);
                }
                else
                {
                    Log.Warning(this, "'" + configfilename + "' XTUI configuration file not found.");
                }
            }
        }

        /// <summary>
        /// Runs on each project change. A null current project skips everything. Otherwise owned
        /// layers are wired again, and the serial-sectioning settings view model is created once,
        /// online only, the first time it is still null.
        /// </summary>
        private void CurrentProjectChanged(object sender, EventArgs eventArgs)
        {
            if (applicationService.CurrentProject != null)
            {
                SetupOwnedLayers();

                // Reads rightPanelViewModel, which InitializeUi assigns, so this handler relies on
                // the UI having been initialised.
                if (rightPanelViewModel.VSJobSettingsViewModel == null && SemMicroscopeManager.Online)
                {
                    rightPanelViewModel.VSJobSettingsViewModel =
                        new SbfiSettingsViewModel(microscope, semProjectHelper, jobtools, tileLayerDataCache, layersManagerService,
                            semReducedAreaManager, semTileLayerManager, dispatcherService, mapsJobEngineAdapter);
                }
            }            
        }

        /// <summary>
        /// Builds each view model, creates the views, sets their DataContext and registers them
        /// with the host UI population service. Controls that need a microscope are added only when
        /// the license is active, the plugin is online and SDB reports the microscope. The local
        /// dialogService and zStackBrowserService hide the fields of the same names inside this
        /// method.
        /// </summary>
        public void InitializeUi(ISemTileLayerManager tileLayerManager, IPluginDescriptor pluginDescriptor, bool withMicroscope)
        {
            Log.Trace(this, "    Initialize UI");
            var uiPopulationService = serviceFactory.GetService<IUIPopulationService>();
            var menuPopulationService = serviceFactory.GetService<IMenuPopulationService>();
            var viewerObjectsService = serviceFactory.GetService<IViewerObjectsService>();
            var zStackBrowserService = serviceFactory.GetService<IZStackBrowserService>();
            var viewLookupService = serviceFactory.GetService<IViewLookupService>();
            var dialogService = serviceFactory.GetService<IDialogService>();
            var workflowService = serviceFactory.GetService<IWorkflowService>();
            var eventAggregator = serviceFactory.GetService<IEventAggregator>();

            // The autofunctions view model is shared: the energy setup view model and the
            // workflow's Z-stack step both receive this instance.
            var autofunctionsViewModel = new AutofunctionsViewModel(
                dialogService, selectionService, tileLayerDataCache, layersManagerService, layerLockService,
                viewerObjectsService, workflowService, autofunctionsManager, semProjectHelper, jobtools,
                dispatcherService, eventAggregator, licenseService);

            var focusOptionsViewModel = new FocusOptionsViewModel(
                selectionService, layersManagerService, tileLayerDataCache, layerLockService, microscope,
                viewerObjectsService, dialogService, dispatcherService);

            var energySetupViewModel = new EnergySetupViewModel(
                selectionService, layersManagerService, tileLayerDataCache, layerLockService, acquisitionManager,
                dialogService, jobtools, semProjectHelper, serviceFactory, tileLayerManager, dispatcherService, semAppSettingsService,
                xtuiSynchronizer, mapsJobEngineAdapter, templateService, autofunctionsViewModel, eventAggregator);

            var tileSetEditViewModel = new TileSetEditViewModel(
                selectionService, layersManagerService, tileLayerDataCache, layerLockService, microscope, semTileLayerManager,
                serviceFactory, semAppSettingsService, semReducedAreaManager, layerToReducedAreaLink, semProjectHelper, dispatcherService);
            
            // The quad settings view model is attached through an initializer and receives the
            // parameters synchronizer, which is null offline.
            var advancedAcquisitionSettingsViewModel = new AdvancedAcquisitionSettingsViewModel(
                selectionService, layersManagerService, microscope, semTileLayerManager, tileLayerDataCache, serviceFactory,
                layerLockService, semAppSettingsService, licenseService, dispatcherService, semProjectHelper)
                {
                    QuadSettingsViewModel = new QuadSettingsViewModel(selectionService, layersManagerService, microscope, tileLayerDataCache,
                        semTileLayerManager, serviceFactory, layerLockService, dispatcherService, this.synchronizer)
                };

            var notificationSettingsViewModel = new NotificationSettingsViewModel(semAppSettingsService, semProjectHelper);

            tileSetControl = new TileSetControl();
            focusOptionsView= new FocusOptionsView();
            advancedAcquisitionSettingsView = new AdvancedAcquisitionSettingsView();
            notificationSettingsView = new NotificationSettingsView();
            autofunctionsView = new AutofunctionsView();
            energySetupView = new EnergySetupView();
            processingSetupView = new ProcessingSetupView();

            rightPanelView = new RightPanelView();
            zStackEnergiesView = new ZStackEnergiesView();

            pluginPanelViewModel = new PluginPanelViewModel(serviceFactory);

            // The right panel view model holds four child view models. Its IsAvailable decides
            // later whether its panel is added at all.
            rightPanelViewModel = new RightPanelViewModel(semProjectHelper, microscope, dispatcherService)
            {
                SlicingPlanViewModel = new SlicingPlanViewModel(selectionService, layersManagerService, tileLayerDataCache, semProjectHelper, microscope, dispatcherService),
                SbfiEnabledViewModel = new SbfiEnabledViewModel(semProjectHelper),
                MicrotomeStatusViewModel = new MicrotomeStatusViewModel(),
                SBFIProgressViewModel = new SbfiProgressViewModel(semProjectHelper, mapsJobEngineAdapter, xtuiSynchronizer, microscope, dispatcherService)
            };
            
            rightPanelView.DataContext = rightPanelViewModel;
            tileSetControl.DataContext = tileSetEditViewModel;
            focusOptionsView.DataContext = focusOptionsViewModel;
            advancedAcquisitionSettingsView.DataContext = advancedAcquisitionSettingsViewModel;
            notificationSettingsView.DataContext = notificationSettingsViewModel;
            autofunctionsView.DataContext = autofunctionsViewModel;
            energySetupView.DataContext = energySetupViewModel;

            // The processing view model is built inline and gets processingPlannerService and
            // processingManager, both null on the offline path.
            processingSetupView.DataContext = new ProcessingSetupViewModel(selectionService, layersManagerService, tileLayerDataCache,
                processingManagerService, mapsInteroperability.MapsDispatcherService, processingPlannerService, semProjectHelper,
                processingStatusService, semTileLayerManager, processingManager, dialogService);

            zStackEnergiesView.DataContext = new ZStackEnergiesViewModel(zStackBrowserService, tileLayerDataCache);

            // Each control is tagged with PluginGuid so the host can tell which plugin owns it.
            uiPopulationService.AddControl(new TileSetEditControlPlugin(tileSetControl, PluginGuid));
            uiPopulationService.AddControl(new AdvancedAcquisitionParametersControlPlugin(advancedAcquisitionSettingsView, PluginGuid));
            uiPopulationService.AddControl(new AutofunctionSettingsControlPlugin(autofunctionsView, PluginGuid));
            uiPopulationService.AddControl(new FocusSettingsControlPlugin(focusOptionsView, PluginGuid));
            uiPopulationService.AddControl(new ProcessingSetupControlPlugin(processingSetupView, PluginGuid));
            uiPopulationService.AddControl(new ZStackTileLayerControlPlugin(zStackEnergiesView, PluginGuid, semProjectHelper));
            uiPopulationService.AddControl(new PluginPanelPlugin(new PluginPanelView{ DataContext = pluginPanelViewModel}, PluginGuid));
            uiPopulationService.AddControl(new TileSetTemplateControlPlugin(microscope, serviceFactory, semProjectHelper, templateService));
            
            // Maps the detailed autofunction settings view model type to a factory for its view.
            // The factory is invoked by the lookup service, not here.
            viewLookupService.RegisterView<AutofunctionsSettingViewModel>(
                () => new AutofunctionDetailedSettingView()
                );

            // The short-circuit keeps microscope from being read when withMicroscope is false,
            // since it is null then. The workflow exists only for a volume-scope microscope.
            if (withMicroscope && microscope.IsVolumeScope)
            {
                CreateWorkflow(autofunctionsViewModel, energySetupViewModel, tileSetEditViewModel, advancedAcquisitionSettingsViewModel.TileSetAdvancedCommonAcquisitionSettingsViewModel);
            }

            // The license is queried again here rather than reusing the value from setup.
            var licenseLevelFull = serviceFactory.GetService<ILicenseService>().GetLicense(LicenseOptionName.VolumeScope).IsActivated;
            if (licenseLevelFull)
            {
                if (SemMicroscopeManager.Online)
                {
                    // The toolbar and its serial-sectioning toggle are created only when Online is
                    // set, and the toggle takes its services straight from the locator.
                    var toolbarViewModel = new ToolbarViewModel(serviceFactory, microscope, navCamMgr, semAppSettingsService, selectionService, zStackBrowserService)
                    {
                        SbfiToggleViewModel = new SbfiToggleViewModel(
                            microscope, semProjectHelper, dialogService, acquisitionJobDirector,
                            serviceFactory.GetService<ILayoutService>(),
                            serviceFactory.GetService<IWorkflowService>(),
                            serviceFactory.GetService<IProcessingManagerService>())
                    };

                    uiPopulationService.AddControl(new ToolbarPlugin()
                    {
                        Control = new ToolbarControl() {DataContext = toolbarViewModel},
                        PluginGuid = PluginGuid
                    });
                }

                // SDB is checked again at this point, so a microscope that is not reported here
                // gets none of the menus or settings tabs below.
                if (SemMicroscopeManager.Online && SDB.IsMicroscopeAvailable())
                {
                    if (microscope.IsMultiEnergyAvailable)
                    {
                        uiPopulationService.AddControl(new MultiMultiEnergySetupControlPlugin(energySetupView, PluginGuid));
                    }

                    if (rightPanelViewModel.IsAvailable)
                    {
                        uiPopulationService.AddControl(new RightPanelPluginControl(rightPanelView, PluginGuid));
                    }

                    // The post-acquisition manager is kept in a field but not added to pluginList.
                    postAcquisitionsManager = new PostAcquisitionsManager(jobControlPostAcquisitionService, semAppSettingsService);

                    pluginMainMenuViewModel = new PluginMainMenuViewModel(
                        serviceFactory, acquisitionJobDirector, semAppSettingsService, microscope, navCamMgr,
                        pluginDescriptor, htmlReportManager, this.HTMLOfflineData, synchronizer);

                    viewerContextMenuViewModel = new ViewerContextMenuViewModel(
                        serviceFactory, microscope, pluginDescriptor,
                        tileLayerManager, tileLayerDataCache, jobtools.JobsFactory, semAppSettingsService);

                    layerTreeTileLayerContextMenuViewModel = new LayerTreeTileLayerContextMenuViewModel(
                        serviceFactory, microscope, semTileLayerManager, pluginDescriptor, tileLayerDataCache, jobtools);

                    // Each menu addon is a factory keyed by a menu id string and the plugin guid.
                    // The lambdas read the view model fields when the menu service invokes them.
                    menuPopulationService.RegisterMenuAddon("menuBar", PluginGuidHolder.Guid,
                        (menuGuid) => new PluginMainMenu() { DataContext = pluginMainMenuViewModel });

                    menuPopulationService.RegisterMenuAddon("mainViewerContextMenu", PluginGuidHolder.Guid,
                        (menuGuid) => new ViewerContextMenu() { DataContext = viewerContextMenuViewModel });

                    menuPopulationService.RegisterMenuAddon("layerTreeTileLayerContextMenu", PluginGuidHolder.Guid,
                        (menuGuid) => new LayerTreeTileLayerContextMenu() { DataContext = layerTreeTileLayerContextMenuViewModel });

                    if (microscope.IsVolumeScope)
                    {
                        var projectManagerService = serviceFactory.GetService<IProjectManagerService>();

                        // The project list menu always passes Guid.Empty, while the thumbnail menu
                        // below passes the menu guid it is given.
                        menuPopulationService.RegisterMenuAddon("ProjectListContextMenu", PluginGuidHolder.Guid,
                            (menuGuid) =>
                                new ProjectMenu()
                                    {
                                        DataContext =
                                            new ProjectMenuViewModel(projectManagerService, htmlReportManager,
                                                                     Guid.Empty)
                                    });

                        menuPopulationService.RegisterMenuAddon("ProjectThumbsContextMenu", PluginGuidHolder.Guid,
                            (menuGuid) =>
                                new ProjectMenu()
                                    {
                                        DataContext =
                                            new ProjectMenuViewModel(
                                                projectManagerService, htmlReportManager,
                                            menuGuid)
                                    });
                    }

                    // The microscope and snapshot settings tabs each bind a view to its view model
                    // and register them together under a settings tab key.
                    var microscopeSettingsView = new MicroscopeSettingsView();
                    var microscopeSettingsViewModel = new MicroscopeSettingsViewModel(this.microscope, this.semAppSettingsService, serviceFactory);
                    microscopeSettingsView.DataContext = microscopeSettingsViewModel;
                    uiPopulationService.AddControl(new SettingsTabControlPlugin(microscopeSettingsView, PluginGuid, "SettingsTab.Microscope", microscopeSettingsViewModel));

                    var snapshotSettingsView = new TilePreviewSettingsView();
                    var snapshotSettingsViewModel = new SemTilePreviewSettingsViewModel(this.microscope, this.semAppSettingsService);
                    snapshotSettingsView.DataContext = snapshotSettingsViewModel;
                    uiPopulationService.AddControl(new SettingsTabControlPlugin(snapshotSettingsView, PluginGuid, "SettingsTab.Snapshot", snapshotSettingsViewModel));


                    if (microscope.IsVolumeScope)
                    {
                        // The advanced settings tab combines the plugin settings service with the
                        // host's processing service settings.
                        var advancedSettingsView = new AdvancedSettingsView();
                        var advancedSettingsViewModel = new AdvancedSettingsViewModel(semAppSettingsService, applicationService.GetSettings<IProcessingServiceSettings>());
                        advancedSettingsView.DataContext = advancedSettingsViewModel;
                        uiPopulationService.AddControl(new SettingsTabControlPlugin(advancedSettingsView, PluginGuid, "Advanced", advancedSettingsViewModel));

                        var amiraSettingsViewModel = new AmiraSettingsViewModel(semProjectHelper);
                        var amiraSettingsView = new AmiraSettingsView { DataContext = amiraSettingsViewModel };
                        // This tab is the only one here registered with the extra true argument.
                        uiPopulationService.AddControl(new SettingsTabControlPlugin(amiraSettingsView, PluginGuid, "Avizo/Amira", amiraSettingsViewModel, true));

                        // The Z-plane processing status control is added directly as a view model
                        // that wraps its view.
                        uiPopulationService.AddControl(
                            new ProcessingStatusViewModel(new ProcessingStatusView(), PluginGuid, "Z-Plane",
                                processingStatusService, zStackBrowserService));

                        uiPopulationService.AddControl(new SettingsTabControlPlugin(notificationSettingsView, PluginGuid, "Notification", notificationSettingsViewModel));
                    }
                }

                // These three view lookups are registered whenever the license is active, online
                // or not.
                viewLookupService.RegisterView<SelectQuadNavCamImageViewModel>(
                    () => new SelectQuadNavCamImageView()
                    );

                viewLookupService.RegisterView<SelectQuadImageViewModel>(
                    () => new SelectQuadImageView()
                    );                
                
                viewLookupService.RegisterView<ImageImportCenteringViewModel>(
                    () => new ImageImportCenteringView()
                    );
            }
        }

        /// <summary>
        /// Builds one volume-scope workflow with five steps in fixed order: overview, Z-stack
        /// definition, data definition, run job, post-processing. Each step is paired with a view
        /// whose DataContext is its step view model, and the pair is added as a control. The
        /// workflow is stored so GetWorkflows returns it.
        /// </summary>
        private void CreateWorkflow(AutofunctionsViewModel autofunctionsViewModel, EnergySetupViewModel energySetupViewModel, TileSetEditViewModel tilesetEditViewModel, TileSetAdvancedCommonAcquisitionSettingsViewModel tileSetAdvancedCommonAcquisitionSettingsViewModel)
        {
            Log.Trace(this, "    [+] Initialize Workflow");
            var uiPopulationService = serviceFactory.GetService<IUIPopulationService>();
            var layoutService = serviceFactory.GetService<ILayoutService>();
            var workflowService = serviceFactory.GetService<IWorkflowService>();
            var viewerInteractionService = serviceFactory.GetService<IViewerInteractionService>();

            // The overview step is placed in the center, the next three on the right, and the last
            // in the Right2 slot.
            var overviewWorkflowStep = new VolumeScopeWorkflowStep("Overview page", "image", StepPosition.Center);
            var zStackDefinitionWorkflowStep = new VolumeScopeWorkflowStep("Z-Stack definition", "display.stack.filled", StepPosition.Right);
            var dataDefinitionWorkflowStep = new VolumeScopeWorkflowStep("Data definition", "maps.vs.data.definition", StepPosition.Right);
            var runJobWorkflowStep = new VolumeScopeWorkflowStep("Run job", "player.play", StepPosition.Right);
            var dataVisualizationWorkflowStep = new VolumeScopeWorkflowStep("Data post-processing & visualization", "action.processing", StepPosition.Right2);

            var workflow = new VolumeScopeWorkflow(new List<IWorkflowStep>
                                                       {
                                                           overviewWorkflowStep, zStackDefinitionWorkflowStep,
                                                           dataDefinitionWorkflowStep, runJobWorkflowStep,
                                                           dataVisualizationWorkflowStep
                                                       }, layoutService, workflowService, layersManagerService, layerLockService, selectionService, viewerInteractionService, semProjectHelper);
            
            volumescopeWorkflows.Add(workflow);

            // The step view models take xtuiSynchronizer and mapsJobEngineAdapter as they stand
            // after StartWithMicroscope and the XTUI setup; the synchronizer may be null.
            var overviewViewModel = new OverviewWorkflowItemViewModel(xtuiSynchronizer, acquisitionManager,
                                                                        semProjectHelper, jobtools, microscope, semAppSettingsService,
                                                                        dialogService, dispatcherService, templateService, viewerService);
            var zStackDefinitionViewModel = new ZStackDefinitionWorkflowItemViewModel(serviceFactory, jobtools,
                                                                        semProjectHelper, tileLayerDataCache, semAppSettingsService,
                                                                        acquisitionManager, selectionService, layersManagerService,
                                                                        semTileLayerManager, xtuiSynchronizer, autofunctionsViewModel, mapsJobEngineAdapter,
                                                                        templateService, dispatcherService, energySetupViewModel);
            var dataDefinitionViewModel = new DataDefinitionWorkflowItemViewModel(selectionService, layersManagerService, tileLayerDataCache,
                                                                        semProjectHelper, microscope, dispatcherService, tilesetEditViewModel, tileSetAdvancedCommonAcquisitionSettingsViewModel);
            var runJobViewModel = new RunJobWorkflowItemViewModel(selectionService, layersManagerService, tileLayerDataCache,
                                                                        semProjectHelper, dispatcherService, mapsJobEngineAdapter, xtuiSynchronizer, microscope);
            var visualizationViewModel = new DataVisualizationWorkflowItemViewModel(selectionService, serviceFactory.GetService<IZStackBrowserService>(),
                                                                        dispatcherService);

            var overviewView = new OverviewWorkflowItemView {DataContext = overviewViewModel};
            var zStackDefinitionView = new ZStackDefinitionWorkflowItemView {DataContext = zStackDefinitionViewModel};
            var dataDefinitionView = new DataDefinitionWorkflowItemView {DataContext = dataDefinitionViewModel};
            var runJobView = new RunJobWorkflowItemView {DataContext = runJobViewModel};
            var visualizationView = new DataVisualizationWorkflowItemView {DataContext = visualizationViewModel};

            var overviewStepContainer = new WorkflowStepControlContainer(overviewWorkflowStep, overviewView);
            var zStackDefinitionStepContainer = new WorkflowStepControlContainer(zStackDefinitionWorkflowStep, zStackDefinitionView);
            var dataDefinitionStepContainer = new WorkflowStepControlContainer(dataDefinitionWorkflowStep, dataDefinitionView);
            var runJobStepContainer = new WorkflowStepControlContainer(runJobWorkflowStep, runJobView);
            var resultsVisualizationStepContainer = new WorkflowStepControlContainer(dataVisualizationWorkflowStep, visualizationView);

            uiPopulationService.AddControl(overviewStepContainer);
            uiPopulationService.AddControl(zStackDefinitionStepContainer);
            uiPopulationService.AddControl(dataDefinitionStepContainer);
            uiPopulationService.AddControl(runJobStepContainer);
            uiPopulationService.AddControl(resultsVisualizationStepContainer);
            Log.Trace(this, "    [-] Initialize Workflow");
        }

        /// <summary>
        /// Only writes a trace line naming the handler that created a layer.
        /// </summary>
        private void HookOfTilelayerCreation(string handlerName)
        {
            Log.Trace(this, "HookOfTilelayerCreation: " + handlerName);
        }

        /// <summary>
        /// Host-invoked creation handler. It makes this plugin's manager own the new layer, creates
        /// it, then adjusts its size and reduced areas from the cached parameters.
        /// </summary>
        private ITileLayer CreateTileLayerHandler(TileLayerCreationParameters parameters)
        {
            parameters.TileLayerManager = semTileLayerManager;

            var tileLayer = layersManagerService.CreateNewTileLayer(parameters);

            // Only a single-column layer whose total width exceeds the requested width is clamped.
            // For example, a TotalHfw of 200 µm with a requested Width of 150 µm sets TileHfw to
            // 150 µm. A narrower layer, or one with more columns, is left as created.
            if (parameters.Width.HasValue)
            {
                if (tileLayer.Columns == 1)
                {
                    if (tileLayer.TotalHfw.Meters > parameters.Width.Value.Meters)
                    {
                        tileLayer.TileHfw = new LengthValue(parameters.Width.Value.Meters);
                    }
                }
            }

            // Runs after any width clamp, so reduced areas are resized against the final tile
            // width.
            semReducedAreaManager.ResizeReducedAreaIfNeeded(tileLayer);

            var parametersTyped = tileLayerDataCache.GetParameters(tileLayer);
            // Reduced area positions are corrected with the parameters the cache holds for the new
            // layer.
            layerToReducedAreaLink.FixPositionOfReducedAreasAfterCreation(tileLayer, parametersTyped);

            HookOfTilelayerCreation("CreateTileLayerHandler");

            return tileLayer;
        }

        /// <summary>
        /// The copy is made by the layer manager from the name, target group and position in the
        /// parameters; nothing else is adjusted here.
        /// </summary>
        private ITileLayer CreateTileLayerCopyHandler(TileCopyParameters parameters, ITileLayer tileLayerToCopy)
        {
            var newTileLayer = layersManagerService.CopyTileLayer(parameters.Name, parameters.TargetGroup, parameters.Position,
                tileLayerToCopy);

            HookOfTilelayerCreation("CreateTileLayerCopyHandler");

            return newTileLayer;
        }

        /// <summary>
        /// Setup all layers upon loading
        /// Check if layer is owned by this plugin first!
        /// </summary>
        private void SetupOwnedLayers()
        {
            // ToList takes a snapshot, so the loop does not iterate the manager's live collection.
            var backupLayers = layersManagerService.GetAllLayers().ToList();
            foreach (var layer in backupLayers)
            {
                // A non-null cache entry marks a tile layer this plugin owns. Other layers are
                // skipped.
                if (layer is ITileLayer && tileLayerDataCache.GetParameters(layer) != null)
                {
                    var tileLayer = layer as ITileLayer;
                    // Each change to the cached parameters is forwarded through the layer's
                    // AcquisitionParameterChanged, with the layer as sender and the original event
                    // args. Nothing is raised when no handler is attached.
                    tileLayerDataCache.GetParameters(tileLayer).PropertyChanged += (sender, args) =>
                    {
                        tileLayer.AcquisitionParameterChanged?.Invoke(tileLayer, args);
                    };
                }
            }
        }

        /// <summary>
        /// Stops the XTUI watchdog when a connection exists, closes the settings service, disposes
        /// the job type service and detaches the rotation handler. semProjectHelper is read without
        /// a null check, so Close expects Initialize to have run.
        /// </summary>
        public void Close()
        {
            if (xtuiclient != null)
            {
                xtuiclient.StopConnectionWatchdog();
            }

            semAppSettingsService?.Close();

            if (semProjectHelper.JobTypeService != null)
            {
                semProjectHelper.JobTypeService.Dispose();
            }
            if (viewerService != null)
            {
                viewerService.PreviewRotationAngle -= ViewerService_PreviewRotationAngle;
            }
        }

        /// <summary>
        /// Set in InitializeUi and null before it runs.
        /// </summary>
        public PluginPanelViewModel PluginPanelViewModel
        {
            get
            {
                return pluginPanelViewModel;
            }
        }

        public string DisplayName
        {
            get { return "Sem"; }
        }

        /// <summary>
        /// Reports the version of the assembly that contains this code.
        /// </summary>
        public Version Version
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version;
            }
        }

        /// <summary>
        /// Returns the first registered object assignable to T in insertion order, or null when
        /// none matches. For example, asking for the settings service interface returns the
        /// instance added first in CreateBasicInternalPluginObjects.
        /// </summary>
        public T GetService<T>() where T : class
        {
            foreach (var service in pluginList)
            {
                if (service is T) return service as T;
            }
            return null;
        }

        /// <summary>
        /// Builds a new list of every registered object assignable to T, in insertion order. It is
        /// empty, not null, when nothing matches.
        /// </summary>
        public IEnumerable<T> GetServices<T>() where T : class
        {
            List<T> result = new List<T>();
            foreach (var service in pluginList)
            {
                if (service is T)
                {
                    result.Add(service as T);
                }
            }
            
            return result;
        }

        public Guid PluginGuid
        {
            get { return PluginGuidHolder.Guid; }
        }

        /// <summary>
        /// True only when CheckCommunicationWithMicroscope created a microscope manager.
        /// </summary>
        public bool Active
        {
            get
            {
                return microscope != null;
            }
        }

        /// <summary>
        /// Casts the host application service to the concrete ApplicationService, so another
        /// implementation makes this getter throw InvalidCastException. Each read creates a new
        /// state object.
        /// </summary>
        public IApplicationState DefaultState
        {
            get { return new VolumeScopeAppState(((ApplicationService) applicationService).GetApplication()); }
        }

        #region Resource logging and performance logging
        
        /// <summary>
        /// Wires performance logging to the host service, routes the logging facade through the
        /// adapter and subscribes to image-processing diagnostics.
        /// </summary>
        private void ConfigureLoggingObjects()
        {
            Log.Trace(this, "    ConfigureLoggingObjects()");

            Performance.Init(MapsServices.GetService<Rendario.Applications.Common.Services.PerformanceLoggingService.IPerformanceLoggingService>());

            Logging.Initialize(new PsLoggerAdapter());
            // Diagnostic events from the image-processing library are routed into the plugin log
            // by the handler below.
            ImageProcessingInternalLogging.DiagnosticEvent += ImageProcessingMessageArrived;
        }

        private void ConfigureStates()
        {
            // Configures the shared public state holder before any service creation.
            global::Plugin.SEM.Infrastructure.PublicStates.S.Configure();
        }

        /// <summary>
        /// Maps the three-letter severity codes to log levels, and any other code falls back to
        /// Info. The message is formatted with string.Format from the given format and arguments.
        /// </summary>
        private void ImageProcessingMessageArrived(string severity, string originator, string messageFormat, params object[] args)
        {
            switch (severity)
            {
                case "INF":
                    Log.Info(typeof(ImageProcessingInternalLogging), string.Format(messageFormat, args));
                    break;
                case "WRN":
                    Log.Warning(typeof(ImageProcessingInternalLogging), string.Format(messageFormat, args));
                    break;
                case "ERR":
                    Log.Error(typeof(ImageProcessingInternalLogging), string.Format(messageFormat, args));
                    break;
                default:
                    Log.Info(typeof(ImageProcessingInternalLogging), string.Format(messageFormat, args));
                    break;
            }
        }

        #endregion

        #region Implementation of IWorkflowFactory

        /// <summary>
        /// Intentionally empty here; the workflows come from CreateWorkflow during UI setup
        /// instead.
        /// </summary>
        public void InitializeWorkflows(IWorkflowCreator creator)
        {
        }

        /// <summary>
        /// Returns the field itself, so callers see workflows added later and can change the list.
        /// </summary>
        public IList<IWorkflow> GetWorkflows()
        {
            return volumescopeWorkflows;  
        }

        #endregion

        #region Dispose
        /// <summary>
        /// The disposed flag makes repeat calls do nothing. SuppressFinalize stops the finalizer
        /// from running after an explicit dispose.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
                return;
            
            OnDispose(true);

            disposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// All work is inside the disposing branch. Each disposable is released and its field
        /// nulled, so a later call finds nothing left to dispose.
        /// </summary>
        protected virtual void OnDispose(bool disposing)
        {
            if (disposing)
            {
                if (rightPanelViewModel != null)
                {
                    rightPanelViewModel.Dispose();
                    rightPanelViewModel = null;
                }
                if (semTileLayerRenamingHandler != null)
                {
                    semTileLayerRenamingHandler.Dispose();
                    semTileLayerRenamingHandler = null;
                }
                if (reducedAreaToAnnotationLayerSynchronizer != null)
                {
                    reducedAreaToAnnotationLayerSynchronizer.Dispose();
                    reducedAreaToAnnotationLayerSynchronizer = null;
                }
                if (jobTypeService != null)
                {
                    jobTypeService.Dispose();
                    jobTypeService = null;
                }
            }
        }
            
        /// <summary>
        /// Calls OnDispose with false, which skips every branch, so finalization releases nothing
        /// here.
        /// </summary>
        ~SemPlugin()
        {
            OnDispose(false);
        }
        #endregion
    }
}
