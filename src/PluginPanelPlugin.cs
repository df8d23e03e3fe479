/*
 * Pairs a WPF control supplied by the caller with a plugin GUID for the plugin panel, and both are
 * set once in the constructor. Unlike the tile-layer tabs, it has no CanServe test, header or
 * position.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Controls;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    ///<inheritdoc cref="IPluginPanelControl"/>
    public class PluginPanelPlugin : IPluginPanelControl
    {
        public PluginPanelPlugin(Control control, Guid pluginGuid)
        {
            Control = control;
            PluginGuid = pluginGuid;
        }

        ///<inheritdoc cref="IPluginPanelControl"/>
        public Control Control { get; private set; }

        ///<inheritdoc cref="IPluginPanelControl"/>
        public Guid PluginGuid { get; private set; }
    }
}
