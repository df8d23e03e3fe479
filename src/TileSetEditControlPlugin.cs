using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Controls;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    /// <summary>
    /// basic tile set plugin control
    /// this plugin control will be shown in main controls
    /// if available tile set is a basic tile set
    /// </summary>
    public class TileSetEditControlPlugin : ITileLayerEditControl
    {
        /// <summary>
        /// The guid passed here decides which layers get this panel.
        /// </summary>
        public TileSetEditControlPlugin(Control control, Guid pluginGuid)
        {
            Control = control;
            PluginGuid = pluginGuid;
        }

        public bool CanServe(ITileLayer layer)
        {
            // A null layer throws instead of being rejected.
            return layer.PluginGuid == PluginGuid;
        }

        public string Header => "Tile Set";

        public Control Control { get; private set; }

        public Guid PluginGuid { get; private set; }

        public string HeaderImageResourceString { get; } = "tileset.basic.img";

        /// <summary>
        /// Lowest value of this plugin's edit panels, so the tile set panel sorts first.
        /// </summary>
        public int RequestedPositionInUi => 10;
    }
}
