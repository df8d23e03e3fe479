/*
 * Packages one settings tab for the host: a WPF control, the plugin Guid, a header, an untyped
 * view model and whether the tab is advanced.
 */
using System;
using System.Windows.Controls;
using Maps.Plugins.Interfaces.Controls;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    /// <summary>
    /// A tab of the application's settings window.
    /// </summary>
    public class SettingsTabControlPlugin : ISettingsTabControl
    {
        /// <summary>
        /// Values are stored as given, with no null checks, and isAdvanced is false unless passed.
        /// </summary>
        public SettingsTabControlPlugin(Control control, Guid pluginGuid, string header, object viewModel, bool isAdvanced = false)
        {
            Control = control;
            PluginGuid = pluginGuid;
            Header = header;
            ViewModel = viewModel;
            IsAdvanced = isAdvanced;
        }

        public Control Control { get; private set; }
        public Guid PluginGuid { get; private set; }
        public string Header { get; private set; }
        public object ViewModel { get; private set; }
        public bool IsAdvanced { get; private set; }
    }
}
