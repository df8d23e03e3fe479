/*
 * Verifies that PsLoggerAdapter, once installed through Logging.Initialize, forwards each level to
 * Log at that same level. It does this by catching the Trace output that Log writes.
 */
using System.Collections.Generic;
using System.Diagnostics;
using BraroTec.Ppk.CommonImaging;
using Rendario.Applications.Perseus.Plugin.SEM.Plugin;
using Xunit;

public class PsLoggerAdapterTests
{
    private class LogLines : TraceListener
    {
        public List<string> Lines { get; } = new List<string>();

        public override void Write(string message) { }

        public override void WriteLine(string message)
        {
            lock (Lines) Lines.Add(message);
        }
    }

    [Fact]
    public void EachLevelReachesLogAtThatLevelWithTheAdapterAsSource()
    {
        var log = new LogLines();
        Trace.Listeners.Add(log);
        try
        {
            Logging.Initialize(new PsLoggerAdapter());
            Logging.Logger.Error("e");
            Logging.Logger.Info("i");
            Logging.Logger.Trace("t");
            Logging.Logger.Warning("w");
        }
        finally
        {
            Trace.Listeners.Remove(log);
        }

        // Log.Write passes the level to Trace as the category, and the listener receives the text
        // as "category: message". The message starts with the source type's name, so
        // Error(adapter, "e") arrives as "Error: PsLoggerAdapter: e".
        foreach (var line in new[] { "Error: PsLoggerAdapter: e", "Info: PsLoggerAdapter: i", "Trace: PsLoggerAdapter: t", "Warning: PsLoggerAdapter: w" })
            Assert.Contains(line, log.Lines);
    }
}
