/*
 * Declares the contracts the plugin's parts use to reach one another and the host.
 * ISemProjectHelper is the hub: it exposes the job-type and settings services and maps a tile
 * layer to its acquisition parameters. Several interfaces add no members, so they serve only as
 * distinct types to ask for or implement. IJobTypeService is disposable and gets its collaborators
 * after construction through Bind.
 */
using System;
using System.Drawing;
using Maps.Common.PerseusBase;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Plugin.SEM.Model.Project;
using Rendario.Applications.Perseus.Plugin.SEM.Manager;
using Rendario.Types;

namespace Plugin.SEM.Interfaces
{
    /// <summary>
    /// The Guid that marks the layers, controls and handlers of this plugin.
    /// </summary>
    public static class PluginGuidHolder
    {
        /// <summary>
        /// Parsed once, when the class is first used, and readonly, so every caller reads the same
        /// value for the rest of the run.
        /// </summary>
        public static readonly Guid Guid = new Guid("5b706d40-490c-415f-b70e-f5f11b43e7be");
    }

    public interface ISemAcquisitionParameters
    {
        TimeValue DwellTime { get; }
        MeaSettings MeaSettings { get; }

        /// <summary>
        /// The reduced area in pixels of the tile, or null when the whole tile is scanned.
        /// </summary>
        Rectangle? ReducedArea { get; }
    }

    public interface ISemProjectHelper
    {
        IJobTypeService JobTypeService { get; }
        ISemSettingsService SemSettingsService { get; }
        ISemAcquisitionParameters GetTilesetParameters(ITileLayer tileLayer);
    }

    public interface ISemSettingsService
    {
        SemSettings Settings { get; }
        void Close();
    }

    public interface IJobTypeService : IDisposable
    {
        /// <summary>
        /// Bind is needed because SemTileLayerListService takes an IJobTypeService in its
        /// constructor and SbfiJobManager takes the list service, so the job-type service exists
        /// before both and is handed them afterwards.
        /// </summary>
        void Bind(ISemTileLayerListService tileLayerListService, SbfiJobManager sbfiJobManager);
    }

    public interface IMapsInteroperability
    {
        IApplicationService ApplicationService { get; }
        IConfigurationProvider ConfigurationProvider { get; }
        IImageDataService MapsImageDataService { get; }
        IDispatcherService MapsDispatcherService { get; }
        ILayersManagerService LayersManagerService { get; }
    }

    /// <summary>
    /// These interfaces add nothing to their bases or are empty, so the plugin's own instances can
    /// be requested apart from other implementations of the base types.
    /// </summary>
    public interface ISemTileLayerManager : ITileLayerManager { }
    public interface ISemMicroscopeManager : IMicroscopeManager { }
    public interface ISemJobParameters : IJob { }
    public interface ISbfiJobParamaters : ISemJobParameters { }
    public interface ISemTileLayerListService { }
    public interface IProcessingStatusService { }
    public interface IAcquisitionManager { }
    public interface IJobDirectorService { }
    public interface IMailService { }
    public interface ISemParametersSynchronizer { }
    public interface IXtuiParametersSynchronizer { }
}
