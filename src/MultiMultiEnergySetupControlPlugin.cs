/*
 * Exposes a WPF control supplied by the caller as the "Energy Setup" main edit tab for tile
 * layers. Layers are matched only by the plugin GUID given at construction, and the header, image
 * key and position 50 are fixed values.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Controls;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    ///<inheritdoc cref="ITileLayerMainEditControl"/>
    public class MultiMultiEnergySetupControlPlugin : ITileLayerMainEditControl
    {
        public MultiMultiEnergySetupControlPlugin(Control control, Guid pluginGuid)
        {
            Control = control;
            PluginGuid = pluginGuid;
        }

        ///<inheritdoc cref="ITileLayerMainEditControl"/>
        public bool CanServe(ITileLayer layer)
        {
            // The layer is dereferenced without a null check, so callers must pass a non-null
            // layer.
            return layer.PluginGuid == this.PluginGuid;
        }

        ///<inheritdoc cref="ITileLayerMainEditControl"/>
        public Control Control { get; private set; }

        ///<inheritdoc cref="ITileLayerMainEditControl"/>
        public Guid PluginGuid { get; private set; }

        ///<inheritdoc cref="ITileLayerMainEditControl"/>
        public string Header => "Energy Setup";

        public string HeaderImageResourceString { get; } = "display.stack.filled.img";

        public int RequestedPositionInUi => 50;

    }
}
