using Maps.Plugins.Interfaces.Services;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Model.Project.DataContractResolvers;

namespace Rendario.Applications.Perseus.Plugin.SEM.Manager
{
    /// <summary>
    /// Holds the plugin's application settings for the session.
    /// </summary>
    public class SemSettingsService : ISemSettingsService
    {
        public SemSettingsService(IConfigurationProvider configurationProvider, SemDataContractResolver dataContractResolver)
        {
        }

        public SemSettings Settings { get; } = new SemSettings();

        /// <summary>
        /// The settings live only in memory, so closing has nothing to write.
        /// </summary>
        public void Close()
        {
        }
    }

    public class SemSettings
    {
        public double DefaultWhiteTailPercent { get; set; } = 0.5;
        public double DefaultBlackTailPercent { get; set; } = 0.5;
        public ProcessingSettings Processing { get; } = new ProcessingSettings();
        public XtuiSettings XtuiSettings { get; } = new XtuiSettings();
    }

    public class ProcessingSettings
    {
        public bool GenerateAmiraInfoFiles { get; set; }
    }

    /// <summary>
    /// Where the microscope's UI server listens.
    /// </summary>
    public class XtuiSettings
    {
        public string ServiceAddress { get; set; } = "127.0.0.1";
        public int ServicePort { get; set; } = 8000;
    }
}
