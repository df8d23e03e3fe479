/*
 * Wraps a WPF control supplied by the caller as the "Advanced" acquisition-parameters tab. The tab
 * is offered only for tile layers whose plugin GUID matches the one given at construction. The
 * control and GUID cannot change after construction, and the header text, image resource key and
 * UI position are constant values.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Controls;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    ///<inheritdoc cref="IAdvancedAcquisitionParametersControl"/>
    public class AdvancedAcquisitionParametersControlPlugin : IAdvancedAcquisitionParametersControl
    {
        public AdvancedAcquisitionParametersControlPlugin(Control control, Guid pluginGuid)
        {
            Control = control;
            PluginGuid = pluginGuid;
        }

        ///<inheritdoc cref="IAdvancedAcquisitionParametersControl"/>
        public bool CanServe(ITileLayer layer)
        {
            // GUID equality is the whole test, so a layer from any other plugin gets false. The
            // layer is dereferenced without a null check, so callers must pass a non-null layer.
            return layer.PluginGuid == this.PluginGuid;
        }

        ///<inheritdoc cref="IAdvancedAcquisitionParametersControl"/>
        public Control Control { get; private set; }

        ///<inheritdoc cref="IAdvancedAcquisitionParametersControl"/>
        public Guid PluginGuid { get; private set; }

        ///<inheritdoc cref="IAdvancedAcquisitionParametersControl"/>
        public string Header => "Advanced";

        public string HeaderImageResourceString { get; } = "action.calibrate.horizontal.img";

        public int RequestedPositionInUi => 40;

    }
}
