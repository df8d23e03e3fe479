// Stand-in for the host application's common libraries (Maps.Common.*, Maps.Licensing.Interfaces,
// Maps.LoggingService, Rendario.Applications.Common.Services.*).
using System;
using System.Collections.Generic;
using Rendario.Applications.Perseus.Base.Types;

namespace Maps.Common.PerseusBase
{
    public interface IJob { }
}

namespace Maps.Common.PerseusBase.Settings
{
    public interface IHistogramSettings
    {
        bool WhiteTailSet { get; }
        bool BlackTailSet { get; }
        float WhiteTailPercent { set; }
        float BlackTailPercent { set; }
    }

    public interface IProcessingServiceSettings { }
}

namespace Maps.Common.Services
{
    /// <summary>The application-wide registry of services.</summary>
    public class MapsServices
    {
        private readonly List<object> services = new List<object>();

        public static MapsServices Current { get; } = new MapsServices();

        public void AddService(object service) => services.Add(service);

        public static T GetService<T>() where T : class => Current.services.Find(s => s is T) as T;
    }
}

namespace Maps.Common.Services.Metadata.Interfaces
{
    public interface IMetadataProvider { }

    public interface IMetadataService
    {
        void AddProvider(IMetadataProvider provider);
    }
}

namespace Maps.Common.Utils.TfsImageMatrix
{
    /// <summary>A stage position with the focus that belongs to it.</summary>
    public class TfsPosition
    {
        public TfsPosition(Position position, Length? focus)
        {
            Position = position;
            Focus = focus;
        }

        public Position Position { get; }
        public Length? Focus { get; }
    }
}

namespace Maps.Licensing.Interfaces
{
    public enum LicenseOptionName { VolumeScope }

    public interface ILicense
    {
        bool IsActivated { get; }
    }

    public interface ILicenseService
    {
        ILicense GetLicense(LicenseOptionName name);
    }

    /// <summary>The licence service's stand-in: it refuses every licence.</summary>
    public class LicenseService : ILicenseService, ILicense
    {
        public bool IsActivated => false;

        public ILicense GetLicense(LicenseOptionName name) => this;
    }
}

namespace Maps.LoggingService
{
    /// <summary>Writes each entry to System.Diagnostics.Trace, with its level as the category.</summary>
    public static class Log
    {
        public static void Trace(object source, string message) => Write("Trace", source, message);

        public static void Info(object source, string message) => Write("Info", source, message);

        public static void Warning(object source, string message) => Write("Warning", source, message);

        public static void Error(object source, string message) => Write("Error", source, message);

        private static void Write(string level, object source, string message)
        {
            System.Diagnostics.Trace.WriteLine((source as Type ?? source.GetType()).Name + ": " + message, level);
        }
    }
}

namespace Rendario.Applications.Common.Services.PerformanceLoggingService
{
    public interface IPerformanceLoggingService { }
}
