/*
 * Lets processing-service code write through the application's static Log, forwarding each message
 * unchanged at the matching level.
 */
using Maps.LoggingService;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin
{
    public class PsLoggerAdapter : BraroTec.ProcessingService.Common.Logging.ILogger
    {
        public void Error(string message)
        {
            // Every method passes the adapter itself as the first argument, so Log always receives
            // this adapter as the source.
            Log.Error(this, message);
        }

        public void Info(string message)
        {
            Log.Info(this, message);
        }

        public void Trace(string message)
        {
            Log.Trace(this, message);
        }

        public void Warning(string message)
        {
            Log.Warning(this, message);
        }
    }
}
