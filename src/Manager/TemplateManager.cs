using Maps.Licensing.Interfaces;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Services.Layers.DataCache;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Model.Project;
using Plugin.SEM.Model.Project.DataContractResolvers;

namespace Rendario.Applications.Perseus.Plugin.SEM.Manager
{
    /// <summary>
    /// Manages the tile set templates of this plugin.
    /// </summary>
    public class TemplateManager
    {
        public TemplateManager(ISemMicroscopeManager microscope, ILicenseService licenseService, IJobTypeService jobTypeService,
            ISemProjectHelper semProjectHelper, ITileSetTemplatesService templateService, AutofunctionsManager autofunctionsManager,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ReducedAreaManager reducedAreaManager,
            SemDataContractResolver dataContractResolver)
        {
        }

        /// <summary>
        /// Serves a template whose tile layer belongs to this plugin.
        /// </summary>
        public bool CanServe(ITileSetTemplate template)
        {
            return template?.TileLayer?.PluginGuid == PluginGuidHolder.Guid;
        }
    }
}
