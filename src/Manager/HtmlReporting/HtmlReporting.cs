/*
 * Declares the HTML reporting classes and the services each takes. HtmlReportManager draws on
 * layers, image data, the tile-layer parameter cache and a SpaceEstimator. The e-mail variant
 * builds on an HtmlReportManager, and the offline data builds on the data storage settings.
 */
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Services.Layers.DataCache;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Model.Project;

namespace Rendario.Applications.Perseus.Plugin.SEM.Manager.HtmlReporting
{
    public class HtmlReportManager
    {
        public HtmlReportManager(IApplicationService applicationService, IConfigurationProvider configurationProvider,
            ILayersManagerService layersManagerService, IImageDataService imageDataService,
            ILayerDataCache<SemAcquisitionParameters> tileLayerDataCache, ISemProjectHelper semProjectHelper,
            ISemMicroscopeManager microscope, SpaceEstimator spaceEstimator)
        {
        }
    }

    public class HtmlEmailReportManager
    {
        /// <summary>
        /// Takes an existing HtmlReportManager, so that one is constructed first.
        /// </summary>
        public HtmlEmailReportManager(ISemProjectHelper semProjectHelper, HtmlReportManager htmlReportManager)
        {
        }
    }

    public class HtmlOfflineData
    {
        public HtmlOfflineData(ISemProjectHelper semProjectHelper, DataStorageSettings dataStorageSettings)
        {
        }
    }
}
