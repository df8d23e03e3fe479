/*
 * Declares the SEM metadata providers, both host IMetadataProvider implementations, and a holder
 * provider. SemLayerMetadataProvider takes a SemMetadataProvider among its inputs, so that one is
 * created first. SemHolderProvider draws only on the plugin's service locator.
 */
using Maps.Common.Services.Metadata.Interfaces;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using SystemInterface.IO;

namespace Rendario.Applications.Perseus.Plugin.SEM.Manager.Providers
{
    public class SemMetadataProvider : IMetadataProvider
    {
    }

    public class SemLayerMetadataProvider : IMetadataProvider
    {
        public SemLayerMetadataProvider(SemMetadataProvider semMetadataProvider, IImageDataService imageDataService, IFile file,
            ILayersManagerService layersManagerService, IConfigurationProvider configurationProvider)
        {
        }
    }

    public class SemHolderProvider
    {
        public SemHolderProvider(IServiceLocator pluginServices)
        {
        }
    }
}
