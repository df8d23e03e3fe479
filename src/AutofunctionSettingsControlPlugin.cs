/*
 * Presents a WPF control supplied by the caller as the "Autofunctions" main edit tab of a tile
 * layer. It is served only to layers that carry the plugin GUID passed to the constructor, and its
 * header, image key and position 30 are fixed values.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Controls;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    ///<inheritdoc cref="ITileLayerMainEditControl"/>
    public class AutofunctionSettingsControlPlugin : ITileLayerMainEditControl
    {
        public AutofunctionSettingsControlPlugin(Control control, Guid pluginGuid)
        {
            Control = control;
            PluginGuid = pluginGuid;
        }

        ///<inheritdoc cref="ITileLayerMainEditControl"/>
        public bool CanServe(ITileLayer layer)
        {
            // Requires a non-null layer, and GUID equality alone decides the match.
            return layer.PluginGuid == this.PluginGuid;
        }

        ///<inheritdoc cref="ITileLayerMainEditControl"/>
        public Control Control { get; private set; }

        ///<inheritdoc cref="ITileLayerMainEditControl"/>
        public Guid PluginGuid { get; private set; }

        ///<inheritdoc cref="ITileLayerMainEditControl"/>
        public string Header => "Autofunctions";

        public string HeaderImageResourceString { get; } = "tool.autofunction.img";

        public int RequestedPositionInUi => 30;

    }
}
