using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Controls;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    /// <summary>
    /// microscope control plugin
    /// this plugin control will be shown in left side panel
    /// and will be shared between all plugins
    /// </summary>
    public class MicroscopeControlPlugin : IMicroscopeControl
    {
        /// <summary>
        /// Holds the control and guid only; no layer test, since the panel is shared.
        /// </summary>
        public MicroscopeControlPlugin(Control control, Guid pluginGuid)
        {
            Control = control;
            PluginGuid = pluginGuid;
        }


        /// <summary>
        /// Set once in the constructor and not changed afterwards.
        /// </summary>
        public Control Control { get; private set; }
        public Guid PluginGuid { get; private set; }
    }
}
