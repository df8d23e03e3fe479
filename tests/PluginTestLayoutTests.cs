/*
 * Checks the panel layout that PluginTestLayout applies: Begin switches panels through an
 * ILayoutPanelsSwitcher, and Finish must undo part of that. The recording switcher starts each
 * property opposite to the value Begin should leave. That way each assertion proves Begin actually
 * wrote that property rather than leaving the starting value.
 */
using Maps.Plugins.Interfaces.Services;
using Rendario.Applications.Perseus.Plugin.SEM.Plugin;
using Xunit;

public class PluginTestLayoutTests
{
    private class PanelsSwitcher : ILayoutPanelsSwitcher
    {
        public bool PluginPanelIsVisible { get; set; }
        public bool ZStackViewerIsVisible { get; set; } = true;
        public bool MiniViewerIsVisible { get; set; } = true;
        public bool MainViewerIsVisible { get; set; } = true;
        public bool LiveImagingIsVisible { get; set; } = true;
        public bool ManualStitchAlignmentIsVisible { get; set; } = true;
        public bool MicroscopePanelIsVisible { get; set; }
        public bool MainControlsIsVisible { get; set; } = true;
        public bool MainControlsIsExpanded { get; set; } = true;
        public bool JobControlIsVisible { get; set; } = true;
        public bool RangeEditPanelIsVisible { get; set; } = true;
        public bool CanChangeProject { get; set; }
    }

    [Fact]
    public void BeginShowsOnlyPluginAndMicroscopePanelsAndAllowsProjectChange()
    {
        var switcher = new PanelsSwitcher();

        PluginLayouts.PluginTestLayout.Begin(switcher);

        Assert.True(switcher.PluginPanelIsVisible && switcher.MicroscopePanelIsVisible && switcher.CanChangeProject);
        Assert.False(switcher.ZStackViewerIsVisible || switcher.MiniViewerIsVisible || switcher.MainViewerIsVisible
            || switcher.LiveImagingIsVisible || switcher.ManualStitchAlignmentIsVisible || switcher.MainControlsIsVisible
            || switcher.JobControlIsVisible || switcher.RangeEditPanelIsVisible);
    }

    [Fact]
    public void FinishRestoresMainControlsExpansionFromBeforeBegin()
    {
        var layout = new PluginTestLayout();
        var switcher = new PanelsSwitcher();
        layout.Begin(switcher);
        // This is changed after Begin so the test can tell whether Finish restores the value seen
        // at Begin (true) or keeps the current one (false).
        switcher.MainControlsIsExpanded = false;

        layout.Finish(switcher);

        Assert.True(switcher.MainControlsIsExpanded);
        // As asserted here, Finish restores the expansion state but does not make the main
        // controls visible again.
        Assert.False(switcher.MainControlsIsVisible);
    }
}
