/*
 * Declares the plugin's WPF view models for panels, menus, workflow items and settings, plus the
 * VolumeScope workflow and its steps. Most take their services through the constructor, and some
 * parents, such as RightPanelViewModel and ToolbarViewModel, receive child view models later
 * through settable properties. The few with behaviour keep simple state. RightPanelViewModel
 * reports availability from the microscope, the acquisition-details view model raises change
 * notifications and drops its subscribers on Dispose, and ProcessingStatusViewModel makes itself
 * its view's data context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using Maps.Common.PerseusBase.Settings;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Controls;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Interfaces.Services.DialogService;
using Maps.Plugins.Interfaces.Services.JobControl;
using Maps.Plugins.Interfaces.Workflow;
using Maps.Plugins.Services.Layers.DataCache;
using Maps.Plugins.ViewModels.Interfaces;
using Maps.UI.ViewModels;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Model.Project;
using Rendario.Applications.Perseus.Plugin.SEM.Manager;
using Rendario.Applications.Perseus.Plugin.SEM.Manager.HtmlReporting;
using Rendario.Applications.Perseus.Plugin.SEM.MEA;
using Rendario.Applications.Perseus.Plugin.SEM.ViewModels.TileSet;
using Rendario.Applications.Perseus.Plugin.SEM.ViewModels.TileSetProperties;

namespace Rendario.Applications.Perseus.Plugin.SEM.ViewModels
{
    /// <summary>
    /// The right panel of serial block-face imaging, which only a VolumeScope has.
    /// </summary>
    public class RightPanelViewModel : IDisposable
    {
        /// <summary>
        /// Kept as the concrete SemMicroscopeManager type that the constructor receives;
        /// IsAvailable reads its IsVolumeScope.
        /// </summary>
        private readonly SemMicroscopeManager microscope;

        /// <summary>
        /// A null microscope is accepted and makes IsAvailable false rather than throwing.
        /// </summary>
        public RightPanelViewModel(ISemProjectHelper semProjectHelper, SemMicroscopeManager microscope, IDispatcherService dispatcherService)
        {
            this.microscope = microscope;
        }

        /// <summary>
        /// These five children are null until a caller assigns them; the constructor does not
        /// create them.
        /// </summary>
        public SlicingPlanViewModel SlicingPlanViewModel { get; set; }
        public SbfiEnabledViewModel SbfiEnabledViewModel { get; set; }
        public MicrotomeStatusViewModel MicrotomeStatusViewModel { get; set; }
        public SbfiProgressViewModel SBFIProgressViewModel { get; set; }
        public SbfiSettingsViewModel VSJobSettingsViewModel { get; set; }

        /// <summary>
        /// Evaluated on each read, so it follows the microscope's current IsVolumeScope; with a
        /// null microscope the &amp;&amp; short-circuits and the result is false.
        /// </summary>
        public bool IsAvailable => microscope != null && microscope.IsVolumeScope;

        public void Dispose()
        {
            // Nothing is held that needs releasing.
        }
    }

    /// <summary>
    /// The acquisitions of one job, as the job detail window shows them.
    /// </summary>
    public class SemTileSetAcquistionDetailsViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// SubJobsAcquisition starts false, the default for bool, until SetSubJobsAcquisition is
        /// called.
        /// </summary>
        public SemTileSetAcquistionDetailsViewModel(ISemJobParameters job, ISemTileLayerListService tileLayerListService,
            ISemProjectHelper semProjectHelper)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Whether the job's sub-jobs are acquired with it.
        /// </summary>
        public bool SubJobsAcquisition { get; private set; }

        /// <summary>
        /// The only way to change the value, because the setter is private. It raises
        /// PropertyChanged on every call, even when the value is unchanged, so bound views refresh
        /// each time.
        /// </summary>
        public void SetSubJobsAcquisition(bool value)
        {
            SubJobsAcquisition = value;
            // The null-conditional call skips the event when nothing is subscribed, including
            // after Dispose has cleared it.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SubJobsAcquisition)));
        }

        public void Dispose()
        {
            // Clearing the delegate drops every handler, so subscribers are no longer referenced
            // from here and later SetSubJobsAcquisition calls notify no one.
            PropertyChanged = null;
        }
    }

    /// <summary>
    /// The status bar item that shows the processing of Z-planes.
    /// </summary>
    public class ProcessingStatusViewModel : IStatusBarControl
    {
        /// <summary>
        /// The view must not be null: its DataContext is set below, which throws otherwise.
        /// </summary>
        public ProcessingStatusViewModel(Control view, Guid pluginGuid, string header, IProcessingStatusService processingStatusService,
            IZStackBrowserService zStackBrowserService)
        {
            Control = view;
            PluginGuid = pluginGuid;
            Header = header;
            // Makes this object the binding source of the view, so bindings in the view resolve
            // against this view model's properties.
            view.DataContext = this;
        }

        public Control Control { get; private set; }
        public Guid PluginGuid { get; private set; }
        public string Header { get; private set; }
    }

    public class VolumeScopeWorkflow : IWorkflow
    {
        /// <summary>
        /// The step list is kept by reference, not copied, so later changes to the caller's list
        /// show up in Steps.
        /// </summary>
        public VolumeScopeWorkflow(List<IWorkflowStep> steps, ILayoutService layoutService, IWorkflowService workflowService,
            ILayersManagerService layersManagerService, ILayerLockService layerLockService, ISelectionService selectionService,
            IViewerInteractionService viewerInteractionService, ISemProjectHelper semProjectHelper)
        {
            Steps = steps;
        }

        public List<IWorkflowStep> Steps { get; private set; }
    }

    public class VolumeScopeWorkflowStep : IWorkflowStep
    {
        /// <summary>
        /// Name, icon resource and position are stored as given and fixed once built, since the
        /// setters are private.
        /// </summary>
        public VolumeScopeWorkflowStep(string name, string iconResource, StepPosition position)
        {
            Name = name;
            IconResource = iconResource;
            Position = position;
        }

        public string Name { get; private set; }
        public string IconResource { get; private set; }
        public StepPosition Position { get; private set; }
    }

    public class VolumeScopeAppState : IApplicationState
    {
        public VolumeScopeAppState(ApplicationViewModel application)
        {
        }
    }

    public class NotificationSettingsViewModel
    {
        public NotificationSettingsViewModel(ISemSettingsService semSettingsService, ISemProjectHelper semProjectHelper)
        {
        }
    }

    public class SlicingPlanViewModel
    {
        public SlicingPlanViewModel(ISelectionService selectionService, ILayersManagerService layersManagerService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ISemProjectHelper semProjectHelper, ISemMicroscopeManager microscope,
            IDispatcherService dispatcherService)
        {
        }
    }

    public class SbfiEnabledViewModel
    {
        public SbfiEnabledViewModel(ISemProjectHelper semProjectHelper)
        {
        }
    }

    public class MicrotomeStatusViewModel
    {
    }

    public class SbfiProgressViewModel
    {
        public SbfiProgressViewModel(ISemProjectHelper semProjectHelper, MapsJobEngineAdapter mapsJobEngineAdapter,
            IXtuiParametersSynchronizer xtuiSynchronizer, ISemMicroscopeManager microscope, IDispatcherService dispatcherService)
        {
        }
    }

    public class SbfiSettingsViewModel
    {
        /// <summary>
        /// Takes ReducedAreaManager and the tile-layer manager along with JobTools and
        /// MapsJobEngineAdapter, so those exist before it; RightPanelViewModel holds one as
        /// VSJobSettingsViewModel.
        /// </summary>
        public SbfiSettingsViewModel(ISemMicroscopeManager microscope, ISemProjectHelper semProjectHelper, JobTools jobTools,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ILayersManagerService layersManagerService,
            ReducedAreaManager reducedAreaManager, ISemTileLayerManager tileLayerManager, IDispatcherService dispatcherService,
            MapsJobEngineAdapter mapsJobEngineAdapter)
        {
        }
    }

    public class ZStackEnergiesViewModel
    {
        public ZStackEnergiesViewModel(IZStackBrowserService zStackBrowserService, ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache)
        {
        }
    }

    public class ToolbarViewModel
    {
        /// <summary>
        /// SbfiToggleViewModel is not among these inputs; it stays null until a caller assigns it
        /// to the property below.
        /// </summary>
        public ToolbarViewModel(IServiceLocator serviceFactory, ISemMicroscopeManager microscope, SemNavCamManager navCamManager,
            ISemSettingsService semSettingsService, ISelectionService selectionService, IZStackBrowserService zStackBrowserService)
        {
        }

        public SbfiToggleViewModel SbfiToggleViewModel { get; set; }
    }

    public class SbfiToggleViewModel
    {
        /// <summary>
        /// Its inputs are host services plus the microscope and project helper, and none of the
        /// plugin's other managers.
        /// </summary>
        public SbfiToggleViewModel(ISemMicroscopeManager microscope, ISemProjectHelper semProjectHelper, IDialogService dialogService,
            IAcquisitionJobDirector acquisitionJobDirector, ILayoutService layoutService, IWorkflowService workflowService,
            IProcessingManagerService processingManagerService)
        {
        }
    }

    public class PluginMainMenuViewModel
    {
        /// <summary>
        /// Needs the navigation camera manager, the HTML report manager, the offline HTML data and
        /// the parameters synchronizer, so it is built after all of them.
        /// </summary>
        public PluginMainMenuViewModel(IServiceLocator serviceFactory, IAcquisitionJobDirector acquisitionJobDirector,
            ISemSettingsService semSettingsService, ISemMicroscopeManager microscope, SemNavCamManager navCamManager,
            IPluginDescriptor pluginDescriptor, HtmlReportManager htmlReportManager, HtmlOfflineData htmlOfflineData,
            ISemParametersSynchronizer synchronizer)
        {
        }
    }

    public class ViewerContextMenuViewModel
    {
        /// <summary>
        /// Takes a JobFactory, so that factory, and the JobTools it needs, exist before this menu.
        /// </summary>
        public ViewerContextMenuViewModel(IServiceLocator serviceFactory, ISemMicroscopeManager microscope, IPluginDescriptor pluginDescriptor,
            ISemTileLayerManager tileLayerManager, ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, JobFactory jobFactory,
            ISemSettingsService semSettingsService)
        {
        }
    }

    public class LayerTreeTileLayerContextMenuViewModel
    {
        /// <summary>
        /// Takes JobTools directly rather than the JobFactory that the viewer context menu uses.
        /// </summary>
        public LayerTreeTileLayerContextMenuViewModel(IServiceLocator serviceFactory, ISemMicroscopeManager microscope,
            ISemTileLayerManager tileLayerManager, IPluginDescriptor pluginDescriptor,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, JobTools jobTools)
        {
        }
    }

    public class ProjectMenuViewModel
    {
        /// <summary>
        /// The menu Guid is passed in rather than fixed here.
        /// </summary>
        public ProjectMenuViewModel(IProjectManagerService projectManagerService, HtmlReportManager htmlReportManager, Guid menuGuid)
        {
        }
    }

    public class MicroscopeSettingsViewModel
    {
        public MicroscopeSettingsViewModel(ISemMicroscopeManager microscope, ISemSettingsService semSettingsService, IServiceLocator serviceFactory)
        {
        }
    }

    public class SemTilePreviewSettingsViewModel
    {
        public SemTilePreviewSettingsViewModel(ISemMicroscopeManager microscope, ISemSettingsService semSettingsService)
        {
        }
    }

    public class AdvancedSettingsViewModel
    {
        public AdvancedSettingsViewModel(ISemSettingsService semSettingsService, IProcessingServiceSettings processingServiceSettings)
        {
        }
    }

    public class AmiraSettingsViewModel
    {
        public AmiraSettingsViewModel(ISemProjectHelper semProjectHelper)
        {
        }
    }

    public class AutofunctionsSettingViewModel
    {
    }

    public class SelectQuadNavCamImageViewModel
    {
    }

    public class SelectQuadImageViewModel
    {
    }

    public class ImageImportCenteringViewModel
    {
    }

    public class OverviewWorkflowItemViewModel
    {
        /// <summary>
        /// Takes the XTUI synchronizer and JobTools along with the viewer and template services, so
        /// those exist before it.
        /// </summary>
        public OverviewWorkflowItemViewModel(IXtuiParametersSynchronizer xtuiSynchronizer, IAcquisitionManager acquisitionManager,
            ISemProjectHelper semProjectHelper, JobTools jobTools, ISemMicroscopeManager microscope, ISemSettingsService semSettingsService,
            IDialogService dialogService, IDispatcherService dispatcherService, ITileSetTemplatesService templateService,
            IViewerService viewerService)
        {
        }
    }

    public class ZStackDefinitionWorkflowItemViewModel
    {
        /// <summary>
        /// Takes an AutofunctionsViewModel and an EnergySetupViewModel, which itself takes an
        /// AutofunctionsViewModel; passing one instance to both lets them share it.
        /// </summary>
        public ZStackDefinitionWorkflowItemViewModel(IServiceLocator serviceFactory, JobTools jobTools, ISemProjectHelper semProjectHelper,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ISemSettingsService semSettingsService,
            IAcquisitionManager acquisitionManager, ISelectionService selectionService, ILayersManagerService layersManagerService,
            ISemTileLayerManager tileLayerManager, IXtuiParametersSynchronizer xtuiSynchronizer, AutofunctionsViewModel autofunctionsViewModel,
            MapsJobEngineAdapter mapsJobEngineAdapter, ITileSetTemplatesService templateService, IDispatcherService dispatcherService,
            EnergySetupViewModel energySetupViewModel)
        {
        }
    }

    public class DataDefinitionWorkflowItemViewModel
    {
        /// <summary>
        /// Receives TileSetEditViewModel and the common acquisition settings view model ready-made,
        /// so both are built before this workflow item.
        /// </summary>
        public DataDefinitionWorkflowItemViewModel(ISelectionService selectionService, ILayersManagerService layersManagerService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ISemProjectHelper semProjectHelper, ISemMicroscopeManager microscope,
            IDispatcherService dispatcherService, TileSetEditViewModel tileSetEditViewModel,
            TileSetAdvancedCommonAcquisitionSettingsViewModel tileSetAdvancedCommonAcquisitionSettingsViewModel)
        {
        }
    }

    public class RunJobWorkflowItemViewModel
    {
        /// <summary>
        /// Takes the same MapsJobEngineAdapter and XTUI synchronizer types as
        /// SbfiProgressViewModel, so one instance of each can be handed to both.
        /// </summary>
        public RunJobWorkflowItemViewModel(ISelectionService selectionService, ILayersManagerService layersManagerService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ISemProjectHelper semProjectHelper,
            IDispatcherService dispatcherService, MapsJobEngineAdapter mapsJobEngineAdapter, IXtuiParametersSynchronizer xtuiSynchronizer,
            ISemMicroscopeManager microscope)
        {
        }
    }

    public class DataVisualizationWorkflowItemViewModel
    {
        /// <summary>
        /// Needs only the selection, Z-stack browser and dispatcher services, the fewest of the
        /// workflow items.
        /// </summary>
        public DataVisualizationWorkflowItemViewModel(ISelectionService selectionService, IZStackBrowserService zStackBrowserService,
            IDispatcherService dispatcherService)
        {
        }
    }
}
