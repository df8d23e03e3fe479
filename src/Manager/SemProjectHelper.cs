using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Services.Layers.DataCache;
using Maps.Plugins.ViewModels.Messaging;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Model.Project;
using Plugin.SEM.Model.Project.DataContractResolvers;

namespace Rendario.Applications.Perseus.Plugin.SEM.Manager
{
    /// <summary>
    /// The project-wide helpers of the plugin: its settings, job types and tile set parameters.
    /// </summary>
    public class SemProjectHelper : ISemProjectHelper
    {
        private readonly ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache;

        public SemProjectHelper(IConfigurationProvider configurationProvider, IApplicationService applicationService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, IMapsInteroperability mapsInteroperability,
            ReducedAreaManager reducedAreaManager, ITileSetTemplatesService templateService, ISemSettingsService semSettingsService,
            ISemMicroscopeManager microscope, IJobDirectorService jobDirectorService, ILayersManagerService layersManagerService,
            SemDataContractResolver dataContractResolver, IEventAggregator eventAggregator, AutofunctionsManager autofunctionsManager,
            IMailService mailService)
        {
            this.tileLayerDataCache = tileLayerDataCache;
            SemSettingsService = semSettingsService;
        }

        public IJobTypeService JobTypeService { get; } = new JobTypeService();

        public ISemSettingsService SemSettingsService { get; }

        /// <summary>
        /// The acquisition parameters of a tile layer of this plugin; null for any other layer.
        /// </summary>
        public ISemAcquisitionParameters GetTilesetParameters(ITileLayer tileLayer)
        {
            return tileLayerDataCache.GetParameters(tileLayer);
        }
    }

    /// <summary>
    /// Tells the plugin's job types apart, once it is bound to the tile layer list and the SBFI jobs.
    /// </summary>
    public class JobTypeService : IJobTypeService
    {
        public ISemTileLayerListService TileLayerListService { get; private set; }

        public SbfiJobManager SbfiJobManager { get; private set; }

        public void Bind(ISemTileLayerListService tileLayerListService, SbfiJobManager sbfiJobManager)
        {
            TileLayerListService = tileLayerListService;
            SbfiJobManager = sbfiJobManager;
        }

        public void Dispose()
        {
            TileLayerListService = null;
            SbfiJobManager = null;
        }
    }
}
