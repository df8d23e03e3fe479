/*
 * Supplies the "Focus" edit panel for tile layers, with a control, a plugin Guid, a header, an
 * image resource key and a requested UI position of 20. It accepts a layer only when that layer's
 * PluginGuid equals its own.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin.ControlPlugins.LeftPanel
{
    public class FocusSettingsControlPlugin : Maps.Plugins.Interfaces.Controls.ITileLayerMainEditControl
    {
        public string HeaderImageResourceString { get; } = "microscopy.beam.focus.img";

        public FocusSettingsControlPlugin(Control control, Guid pluginGuid)
        {
            Control = control;
            PluginGuid = pluginGuid;
        }

        public Guid PluginGuid { get; }
        public Control Control { get; }

        public string Header => "Focus";
        public int RequestedPositionInUi => 20;

        /// <summary>
        /// Serves only layers created by this plugin.
        /// </summary>
        public bool CanServe(Maps.Plugins.Interfaces.ITileLayer layer)
        {
            // Guid equality is the whole test, so any layer carrying a different PluginGuid is
            // refused.
            return layer.PluginGuid == PluginGuid;
        }
    }
}
