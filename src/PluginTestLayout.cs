using Maps.Plugins.Interfaces.Services;
using Rendario.Applications.Perseus.Plugin.SEM.Views;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    /// <summary>
    /// interface that represents layout
    /// layout changes which panels will be visible in UI
    /// and also allows to change size of UI panels
    /// </summary>
    public class PluginTestLayout : ILayout
    {
        /// <summary>
        /// Records the expansion state before Begin so that Finish can restore it.
        /// </summary>
        private bool mainControlsPreviouslyExpanded;

        public PluginTestLayout()
        {
            mainControlsPreviouslyExpanded = false;
        }

        /// <summary>
        /// Begin
        /// </summary>
        /// <param name="panelSwitcher">panel switcher interface</param>
        public void Begin(ILayoutPanelsSwitcher panelSwitcher)
        {
            // Saved before anything changes, so Finish puts back the user's own state.
            mainControlsPreviouslyExpanded = panelSwitcher.MainControlsIsExpanded;

            // Only the plugin and microscope panels stay visible in this layout.
            panelSwitcher.PluginPanelIsVisible = true;
            panelSwitcher.ZStackViewerIsVisible = false;
            panelSwitcher.MiniViewerIsVisible = false;
            panelSwitcher.MainViewerIsVisible = false;
            panelSwitcher.LiveImagingIsVisible = false;
            panelSwitcher.ManualStitchAlignmentIsVisible = false;
            panelSwitcher.MicroscopePanelIsVisible = true;
            panelSwitcher.MainControlsIsVisible = false;
            panelSwitcher.JobControlIsVisible = false;
            panelSwitcher.RangeEditPanelIsVisible = false;
            // Project switching stays allowed during this layout.
            panelSwitcher.CanChangeProject = true;
        }

        /// <summary>
        /// Finish
        /// </summary>
        /// <param name="panelSwitcher">panel switcher interface</param>
        public void Finish(ILayoutPanelsSwitcher panelSwitcher)
        {
            // Only the expansion state is restored; the visibility flags set in Begin stay as they
            // are.
            panelSwitcher.MainControlsIsExpanded = mainControlsPreviouslyExpanded;
        }

        public string Name => "PluginTestLayout";
    }
}
