/*
 * Adapts the host to the plugin. MapsInteroperability pulls five host services from a service
 * locator once and exposes them read-only. MapsJobEngineAdapter is the plugin's IJobEngine, and
 * SbfiJobParameters is an IJob through ISbfiJobParamaters and ISemJobParameters.
 */
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Plugin.SEM.Interfaces;
using Rendario.Applications.Perseus.Plugin.SEM.Manager;

namespace Rendario.Applications.Perseus.Plugin.SEM.MEA
{
    /// <summary>
    /// The host services that the plugin's managers share, taken once from the host.
    /// </summary>
    public class MapsInteroperability : IMapsInteroperability
    {
        public MapsInteroperability(IServiceLocator serviceFactory)
        {
            // Services are looked up only here, and the get-only properties cannot be reassigned,
            // so every consumer shares the instances resolved at construction.
            ApplicationService = serviceFactory.GetService<IApplicationService>();
            ConfigurationProvider = serviceFactory.GetService<IConfigurationProvider>();
            MapsImageDataService = serviceFactory.GetService<IImageDataService>();
            MapsDispatcherService = serviceFactory.GetService<IDispatcherService>();
            LayersManagerService = serviceFactory.GetService<ILayersManagerService>();
        }

        public IApplicationService ApplicationService { get; }
        public IConfigurationProvider ConfigurationProvider { get; }
        public IImageDataService MapsImageDataService { get; }
        public IDispatcherService MapsDispatcherService { get; }
        public ILayersManagerService LayersManagerService { get; }
    }

    public class MapsJobEngineAdapter : IJobEngine
    {
        /// <summary>
        /// Takes JobTools and the parameters synchronizer, so both are created before this adapter.
        /// </summary>
        public MapsJobEngineAdapter(IServiceLocator serviceFactory, JobTools jobTools, ISemMicroscopeManager microscope,
            ISemParametersSynchronizer synchronizer, ISemProjectHelper semProjectHelper)
        {
        }
    }

    /// <summary>
    /// The parameters of a serial block-face imaging job.
    /// </summary>
    public class SbfiJobParameters : ISbfiJobParamaters
    {
    }
}
