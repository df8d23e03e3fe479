using System;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using Maps.Host;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Controls;
using Maps.Plugins.Interfaces.Workflow;

namespace Example
{
    /// <summary>
    /// The shortest host: finds the SEM plugin through MEF, initializes it with the host stand-in and
    /// prints what the plugin registered.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // The plugin merges its styles into the application's resources.
            new Application();
            var catalog = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Rendario.Applications.Perseus.Plugin.SEM.Plugin.dll");
            var plugin = new CompositionContainer(catalog).GetExportedValue<IPluginFactory>();
            var host = new HostServices();

            plugin.Initialize(host);
            host.CurrentProject = "Example project";

            foreach (var control in host.Controls)
                Console.WriteLine("Control: " + control.GetType().Name + " " + (control as ITileLayerEditControl)?.Header);
            foreach (var view in host.Views.Keys)
                Console.WriteLine("View for: " + view.Name);
            Console.WriteLine("Metadata providers: " + host.MetadataProviders.Count + ", value readers: " + host.ValueReaders.Count);
            var descriptor = (IPluginDescriptor)plugin;
            Console.WriteLine(descriptor.DisplayName + ", active: " + descriptor.Active + ", workflows: " + ((IWorkflowFactory)plugin).GetWorkflows().Count);

            plugin.Close();
            ((IDisposable)plugin).Dispose();
        }
    }
}
