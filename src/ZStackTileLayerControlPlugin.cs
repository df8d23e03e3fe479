/*
 * Decides whether the "Multi Energy" z-stack control applies to a tile layer. The layer must
 * belong to this plugin, and its tile set parameters must set more than one energy level. The
 * control, the GUID and the project helper used for the lookup are fixed at construction.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Controls;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    ///<inheritdoc cref="IZStackTileLayerControl"/>
    public class ZStackTileLayerControlPlugin : IZStackTileLayerControl
    {
        private readonly global::Plugin.SEM.Interfaces.ISemProjectHelper semProjectHelper;

        public ZStackTileLayerControlPlugin(Control control, Guid pluginGuid,
            global::Plugin.SEM.Interfaces.ISemProjectHelper semProjectHelper)
        {
            Control = control;
            PluginGuid = pluginGuid;
            this.semProjectHelper = semProjectHelper;
        }

        public Guid PluginGuid { get; private set; }

        public Control Control { get; private set; }

        public string Header => "Multi Energy";

        public int RequestedPositionInUi => 10;

        public bool CanServe(ITileLayer tileLayer)
        {
            if (tileLayer != null &&
                tileLayer.PluginGuid == PluginGuid)
            {
                // The parameters are looked up only after the GUID matches, so layers from other
                // plugins never reach the helper.
                var tilesetParameters = semProjectHelper.GetTilesetParameters(tileLayer);
                if (tilesetParameters != null && tilesetParameters.MeaSettings != null)
                {
                    // For example, 2 energy levels gives true and 1 gives false. Missing
                    // parameters or missing MEA settings also give false.
                    return tilesetParameters.MeaSettings.NumberOfEnergyLevels > 1;
                }
            }

            return false;
        }
    }
}
