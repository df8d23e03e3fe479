using System;
using System.Drawing;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Services.Layers.DataCache;
using Plugin.SEM.Model.Project;

namespace Rendario.Applications.Perseus.Plugin.SEM.Manager
{
    /// <summary>
    /// Keeps the reduced area of a tile layer within the layer's tiles.
    /// </summary>
    public class ReducedAreaManager
    {
        private readonly ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache;

        public ReducedAreaManager(IServiceLocator serviceFactory, ILayersManagerService layersManagerService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, LayerToReducedAreaLink layerToReducedAreaLink)
        {
            this.tileLayerDataCache = tileLayerDataCache;
        }

        /// <summary>
        /// Shrinks a reduced area that is larger than a tile of the layer to the tile's size.
        /// </summary>
        public void ResizeReducedAreaIfNeeded(ITileLayer tileLayer)
        {
            var parameters = tileLayerDataCache.GetParameters(tileLayer);
            if (parameters?.ReducedArea is Rectangle area)
            {
                parameters.ReducedArea = new Rectangle(area.Location,
                    new Size(Math.Min(area.Width, tileLayer.TilePixelWidth), Math.Min(area.Height, tileLayer.TilePixelHeight)));
            }
        }
    }

    /// <summary>
    /// Links a tile layer to the reduced area scanned in its tiles.
    /// </summary>
    public class LayerToReducedAreaLink
    {
        /// <summary>
        /// Moves the reduced area of a new layer so that it lies wholly inside a tile.
        /// </summary>
        public void FixPositionOfReducedAreasAfterCreation(ITileLayer tileLayer, SemAcquisitionParameters parameters)
        {
            if (parameters?.ReducedArea is Rectangle area)
            {
                var x = Math.Max(0, Math.Min(area.X, tileLayer.TilePixelWidth - area.Width));
                var y = Math.Max(0, Math.Min(area.Y, tileLayer.TilePixelHeight - area.Height));
                parameters.ReducedArea = new Rectangle(x, y, area.Width, area.Height);
            }
        }
    }
}
