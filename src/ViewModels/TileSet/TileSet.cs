/*
 * Declares the tile-set view models and the services each takes. TileSetEditViewModel needs the
 * reduced-area manager and link alongside the layer, lock and selection services.
 * SemTileSetTemplateViewModel works on a single template.
 */
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Services.Layers.DataCache;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Model.Project;
using Rendario.Applications.Perseus.Plugin.SEM.Manager;

namespace Rendario.Applications.Perseus.Plugin.SEM.ViewModels.TileSet
{
    public class TileSetEditViewModel
    {
        public TileSetEditViewModel(ISelectionService selectionService, ILayersManagerService layersManagerService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ILayerLockService layerLockService, ISemMicroscopeManager microscope,
            ISemTileLayerManager tileLayerManager, IServiceLocator serviceFactory, ISemSettingsService semSettingsService,
            ReducedAreaManager reducedAreaManager, LayerToReducedAreaLink layerToReducedAreaLink, ISemProjectHelper semProjectHelper,
            IDispatcherService dispatcherService)
        {
        }
    }

    public class SemTileSetTemplateViewModel
    {
        /// <summary>
        /// Takes one ITileSetTemplate, so each instance serves one template while the template
        /// service is shared.
        /// </summary>
        public SemTileSetTemplateViewModel(ISemMicroscopeManager microscope, IDispatcherService dispatcherService, ITileSetTemplate template,
            IServiceLocator serviceFactory, ITileSetTemplatesService templateService, ISemProjectHelper semProjectHelper)
        {
        }
    }
}
