// Stand-in for the microscope (a device) and its UI server (XTUI_MAPS.*, SDB). No microscope is attached
// here: the stand-in only holds the values that the plugin reads and moves its stage when told.
using Rendario.Applications.Perseus.Base.Types;
using XTUI_MAPS.Interfaces;

namespace XTUI_MAPS.Interfaces
{
    public interface IXTUIAPI_Connection
    {
        void StartConnectionWatchdog();
        void StopConnectionWatchdog();
    }
}

namespace XTUI_MAPS.ClientProxy
{
    public static class SDB
    {
        public static bool IsMicroscopeAvailable() => false;

        public static Microscope Microscope { get; } = new Microscope();
    }

    public class Microscope
    {
        public string Model { get; set; } = "VolumeScope";
        public MicroscopeImaging Imaging { get; } = new MicroscopeImaging();
        public MicroscopeStage Stage { get; } = new MicroscopeStage();
    }

    public class MicroscopeImaging
    {
        public double HighVoltage { get; set; } = 2000;
        public double FieldOfView { get; set; } = 1e-4;
        public double MaxFieldOfView { get; set; } = 5e-3;
        public bool NavCamAvailable { get; set; }
        public bool MultiEnergyAvailable { get; set; }

        /// <summary>Scans the area given in fractions of the field of view; with no beam the frame is blank.</summary>
        public byte[] GrabFrame(double left, double top, double width, double height, int pixelsX, int pixelsY, double dwellMicroseconds)
        {
            return new byte[pixelsX * pixelsY];
        }
    }

    /// <summary>Mechanical stage coordinates; Origin is the mechanical position of stage zero.</summary>
    public class MicroscopeStage
    {
        public Position Origin { get; set; } = new Position(null, null, null, null, null, null);
        public Position Position { get; private set; }

        public void MoveTo(Position position) => Position = position;
    }

    public class XTUIAPI_Connection : IXTUIAPI_Connection
    {
        public XTUIAPI_Connection(string configFile, string serviceAddress, int servicePort)
        {
        }

        public void StartConnectionWatchdog()
        {
        }

        public void StopConnectionWatchdog()
        {
        }
    }
}
