/*
 * Marks tile layers owned by this plugin as open to analytics, and on update sizes their tiles
 * from the microscope's current field-of-view width and the setup's resolution.
 */
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services.AnalyticsService;
using Maps.Plugins.Interfaces.Services.AnalyticsService.AnalyticsProvider.Dataset;
using Plugin.SEM.Interfaces;
using System;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    public class SemAnalyticsConsumer : IAnalyticsConsumer
    {
        IMicroscopeManager microscope;

        public SemAnalyticsConsumer(IMicroscopeManager microscope)
        {
            this.microscope = microscope;
        }

        public Guid PluginGuid => PluginGuidHolder.Guid;

        public bool AnalyticsAvailableForLayer(ILayerPluginInfo layer)
        {
            // Non-tile layers and tile layers of other plugins both give false.
            return layer is ITileLayer tileLayer && tileLayer.PluginGuid == PluginGuid;
        }

        public void UpdateTileLayer(ITileLayer tileLayer, IAnalyticsSetupResult setupResult)
        {
            tileLayer.TileHfw = microscope.CurrentFov.Width;
            // Pixel dimensions change only when both are set; otherwise the earlier values stay,
            // while TileHfw above is still refreshed.
            if (setupResult.ResolutionWidth.HasValue && setupResult.ResolutionHeight.HasValue)
            {
                tileLayer.TilePixelWidth = setupResult.ResolutionWidth.Value;
                tileLayer.TilePixelHeight = setupResult.ResolutionHeight.Value;
            }
        }
    }
}
