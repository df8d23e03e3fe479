// Stand-in for the image processing libraries (Common.SimpleImageProcessing, BraroTec.*) and their logging, and
// for the open-source file wrapper (SystemInterface.IO, SystemWrapper.IO), which no registry here serves.
using BraroTec.ProcessingService.Common.Logging;

namespace BraroTec.ProcessingService.Common.Logging
{
    public interface ILogger
    {
        void Error(string message);
        void Info(string message);
        void Trace(string message);
        void Warning(string message);
    }
}

namespace BraroTec.Ppk.CommonImaging
{
    /// <summary>Where the processing service sends its log.</summary>
    public static class Logging
    {
        public static ILogger Logger { get; private set; }

        public static void Initialize(ILogger logger) => Logger = logger;
    }
}

namespace Common.SimpleImageProcessing
{
    public delegate void DiagnosticEventHandler(string severity, string originator, string messageFormat, params object[] args);

    /// <summary>Raises the image processing's own diagnostics; nothing is processed here, so it raises none.</summary>
    public static class ImageProcessingInternalLogging
    {
#pragma warning disable CS0067
        public static event DiagnosticEventHandler DiagnosticEvent;
#pragma warning restore CS0067
    }
}

namespace SystemInterface.IO
{
    public interface IFile { }
}

namespace SystemWrapper.IO
{
    /// <summary>Stand-in for the open-source file wrapper.</summary>
    public class FileWrap : SystemInterface.IO.IFile { }
}
