/*
 * Offers a WPF control supplied by the caller as the "Processing Setup" main edit tab. It is
 * served only to tile layers whose plugin GUID equals the one given at construction, and its
 * header, image key and position 60 are constant values.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Controls;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    ///<inheritdoc cref="ITileLayerMainEditControl"/>
    public class ProcessingSetupControlPlugin : ITileLayerMainEditControl
    {
        public ProcessingSetupControlPlugin(Control control, Guid pluginGuid)
        {
            Control = control;
            PluginGuid = pluginGuid;
        }

        ///<inheritdoc cref="ITileLayerMainEditControl"/>
        public bool CanServe(ITileLayer layer)
        {
            // A null layer throws here, and the GUID alone decides the match.
            return layer.PluginGuid == this.PluginGuid;
        }

        ///<inheritdoc cref="ITileLayerMainEditControl"/>
        public Control Control { get; private set; }

        ///<inheritdoc cref="ITileLayerMainEditControl"/>
        public Guid PluginGuid { get; private set; }

        ///<inheritdoc cref="ITileLayerMainEditControl"/>
        public string Header => "Processing Setup";

        public string HeaderImageResourceString { get; } = "action.processing.start.img";

        public int RequestedPositionInUi => 60;
    }
}
