using Plugin.SEM.Interfaces;
using Rendario.Applications.Common.Services.PerformanceLoggingService;

namespace Plugin.SEM.Infrastructure
{
    /// <summary>
    /// The performance log of this plugin.
    /// </summary>
    public static class Performance
    {
        public static IPerformanceLoggingService Service { get; private set; }

        public static void Init(IPerformanceLoggingService service)
        {
            Service = service;
        }
    }

    /// <summary>
    /// The states that this plugin makes public to the host.
    /// </summary>
    public class PublicStates
    {
        public static PublicStates S { get; } = new PublicStates();

        public bool Configured { get; private set; }

        public void Configure()
        {
            Configured = true;
        }
    }

    /// <summary>
    /// Where code outside the plugin's object graph finds the project helper.
    /// </summary>
    public static class SemProjectHelperAccess
    {
        public static ISemProjectHelper Current { get; private set; }

        public static void Set(ISemProjectHelper semProjectHelper)
        {
            Current = semProjectHelper;
        }
    }
}
