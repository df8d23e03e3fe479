/*
 * Registers a WPF control supplied by the caller, together with a plugin GUID, as an
 * IMicroscopeControl. Both values are fixed at construction.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Rendario.Applications.Perseus.Plugin.SEM.Views;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Controls;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    public class RightPanelPluginControl : IMicroscopeControl
    {
        public RightPanelPluginControl(Control control, Guid pluginGuid)
        {
            Control = control;
            PluginGuid = pluginGuid;
        }


        /// <summary>
        /// The control is stored exactly as given, and this class never creates or changes it.
        /// </summary>
        public Control Control { get; private set; }
        public Guid PluginGuid { get; private set; }
    }
}
