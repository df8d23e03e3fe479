/*
 * Supplies the SEM editor shown in the tile set template edit window. The constructor creates one
 * TileGridTemplateEditView, which is then reused. CanServe accepts templates whose tile layer
 * carries the SEM plugin GUID. Each Serve call builds a new view model from the injected services
 * and the template, then sets it as the view's data context on the UI thread.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Rendario.Applications.Perseus.Plugin.SEM.ViewModels.TileSet;
using Rendario.Applications.Perseus.Plugin.SEM.Views;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Controls;
using Maps.Plugins.Interfaces.Services;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    /// <summary>
    /// tile set template plugin control
    /// this plugin control will be shown in Tile Set Template Edit Window
    /// </summary>
    public class TileSetTemplateControlPlugin : ITileSetTemplateControl
    {
        private readonly global::Plugin.SEM.Interfaces.ISemMicroscopeManager microscopeManager;
        private readonly IServiceLocator serviceFactory;
        private readonly global::Plugin.SEM.Interfaces.ISemProjectHelper projectHelper;
        private readonly ITileSetTemplatesService templateService;
        /// <summary>
        /// Holds the view model from the latest Serve call, and each call replaces it.
        /// </summary>
        private SemTileSetTemplateViewModel viewModel;

        public TileSetTemplateControlPlugin(
            global::Plugin.SEM.Interfaces.ISemMicroscopeManager microscopeManager,
            IServiceLocator serviceFactory,
            global::Plugin.SEM.Interfaces.ISemProjectHelper projectHelper, ITileSetTemplatesService templateService)
        {
            this.microscopeManager = microscopeManager;
            this.serviceFactory = serviceFactory;
            this.projectHelper = projectHelper;
            this.templateService = templateService;
            // The WPF view is created here, so the constructor must run on a thread that can
            // create WPF controls.
            this.Control = new TileGridTemplateEditView();
        }

        public bool CanServe(ITileSetTemplate template)
        {
            // Both the template and its TileLayer must be non-null. The comparison uses the fixed
            // PluginGuidHolder GUID rather than a constructor argument.
            return template.TileLayer.PluginGuid == PluginGuid;
        }

        public void Serve(ITileSetTemplate template)
        {
            this.viewModel = new SemTileSetTemplateViewModel(microscopeManager,
                serviceFactory.GetService<IDispatcherService>(), template, serviceFactory, templateService,
                projectHelper);
            // The view model is built on the calling thread, but the data context is assigned
            // through the application dispatcher because the control belongs to the UI thread.
            // Invoke blocks until that assignment is done.
            System.Windows.Application.Current.Dispatcher.Invoke(() => this.Control.DataContext = this.viewModel);
        }

        public bool TemplateIsNew { get; set; }
        public Control Control { get; }

        public Guid PluginGuid => global::Plugin.SEM.Interfaces.PluginGuidHolder.Guid;
    }
}
