/*
 * Declares the SEM plugin's view types as empty subclasses of WPF controls. None of them adds a
 * member, so each looks and behaves exactly like a blank UserControl or MenuItem and differs from
 * the others only by its type. The classes fall into three namespaces: the main views, the
 * settings tabs and the tile set property pages. None of them refers to another or holds any
 * state.
 */
using System.Windows.Controls;

namespace Rendario.Applications.Perseus.Plugin.SEM.Views
{
    public class TileSetControl : UserControl { }
    public class PluginPanelView : UserControl { }
    public class RightPanelView : UserControl { }
    public class ZStackEnergiesView : UserControl { }
    public class TileGridTemplateEditView : UserControl { }
    public class SemTileSetAcquistionDetailsView : UserControl { }
    public class AutofunctionDetailedSettingView : UserControl { }
    public class ToolbarControl : UserControl { }
    public class ProcessingStatusView : UserControl { }
    public class SelectQuadNavCamImageView : UserControl { }
    public class SelectQuadImageView : UserControl { }
    public class ImageImportCenteringView : UserControl { }
    public class OverviewWorkflowItemView : UserControl { }
    public class ZStackDefinitionWorkflowItemView : UserControl { }
    public class DataDefinitionWorkflowItemView : UserControl { }
    public class RunJobWorkflowItemView : UserControl { }
    public class DataVisualizationWorkflowItemView : UserControl { }
    /// <summary>
    /// These four derive from MenuItem rather than UserControl, so each can be returned wherever a
    /// MenuItem is required, such as by the factory that IMenuPopulationService.RegisterMenuAddon
    /// takes.
    /// </summary>
    public class PluginMainMenu : MenuItem { }
    public class ViewerContextMenu : MenuItem { }
    public class LayerTreeTileLayerContextMenu : MenuItem { }
    public class ProjectMenu : MenuItem { }
}

namespace Rendario.Applications.Perseus.Plugin.SEM.Views.Settings
{
    public class MicroscopeSettingsView : UserControl { }
    public class TilePreviewSettingsView : UserControl { }
    public class AdvancedSettingsView : UserControl { }
    public class AmiraSettingsView : UserControl { }
    public class NotificationSettingsView : UserControl { }
}

namespace Rendario.Applications.Perseus.Plugin.SEM.Views.TileSetProperties
{
    public class FocusOptionsView : UserControl { }
    public class AdvancedAcquisitionSettingsView : UserControl { }
    public class AutofunctionsView : UserControl { }
    public class EnergySetupView : UserControl { }
    public class ProcessingSetupView : UserControl { }
}
