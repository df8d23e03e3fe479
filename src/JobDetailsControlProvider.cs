/*
 * Builds the acquisition-details view shown in the job details window for SEM jobs. CanServe
 * accepts any ISemJobParameters, but GetJobDetailControl builds a view only for SbfiJobParameters
 * and returns null for any other job. Each built view gets a fresh view model, which replaces and
 * disposes the previous one. SetIsScheduledForChildren forwards to the latest view model, and
 * Dispose releases it.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Rendario.Applications.Perseus.Plugin.SEM.MEA;
using Rendario.Applications.Perseus.Plugin.SEM.ViewModels;
using Rendario.Applications.Perseus.Plugin.SEM.Views;
using Maps.Common.PerseusBase;
using Maps.Plugins.Interfaces;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    /// <summary>
    /// Plugin for creating control for showing acquisitions info in Job details window
    /// </summary>
    public class JobDetailsControlProvider : IJobDetailControlProvider, IDisposable
    {
        private readonly global::Plugin.SEM.Interfaces.ISemTileLayerListService tileLayerListService;
        private readonly global::Plugin.SEM.Interfaces.ISemProjectHelper semProjectHelper;
        private bool disposed;
        /// <summary>
        /// Backs the most recently returned view. It is null before the first SBFI job and after
        /// disposal.
        /// </summary>
        private SemTileSetAcquistionDetailsViewModel currentViewModel;

        public JobDetailsControlProvider(global::Plugin.SEM.Interfaces.ISemTileLayerListService tileLayerListService,
            global::Plugin.SEM.Interfaces.ISemProjectHelper semProjectHelper)
        {
            this.tileLayerListService = tileLayerListService;
            this.semProjectHelper = semProjectHelper;
        }

        public Guid PluginGuid => global::Plugin.SEM.Interfaces.PluginGuidHolder.Guid;

        public bool CanServe(IJob job)
        {
            return job is global::Plugin.SEM.Interfaces.ISemJobParameters;
        }

        public void SetIsScheduledForChildren(IJob job, bool value)
        {
            if (job is global::Plugin.SEM.Interfaces.ISbfiJobParamaters)
            {
                // Does nothing until GetJobDetailControl has created a view model, because the
                // field is still null before then.
                currentViewModel?.SetSubJobsAcquisition(value);
            }
        }

        public Control GetJobDetailControl(IJob job)
        {
            if (job is SbfiJobParameters)
            {
                // The earlier view model is disposed before it is replaced, so at most one live
                // model is held at a time.
                currentViewModel?.Dispose();
                // The job is cast to ISemJobParameters, and this cast throws if SbfiJobParameters
                // does not implement that interface.
                currentViewModel =
                    new SemTileSetAcquistionDetailsViewModel((global::Plugin.SEM.Interfaces.ISemJobParameters)job,
                        tileLayerListService, semProjectHelper);
                return new SemTileSetAcquistionDetailsView { DataContext = currentViewModel };
            }

            return null;
        }

        public void Dispose()
        {
            // A repeated call returns early, so the view model is disposed only once.
            if (disposed)
            {
                return;
            }

            OnDispose(true);
            disposed = true;
            GC.SuppressFinalize(this);
        }

        protected virtual void OnDispose(bool disposing)
        {
            if (disposing)
            {
                if (currentViewModel != null)
                {
                    currentViewModel.Dispose();
                    currentViewModel = null;
                }
            }
        }

        ~JobDetailsControlProvider()
        {
            // The finalizer passes false, so it never touches the managed view model.
            OnDispose(false);
        }
    }
}
