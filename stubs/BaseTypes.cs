// Stand-in for the maker's base libraries (Rendario.Types, Rendario.Applications.Perseus.Base.Types):
// the value types that the plugin reads and writes.
using System;

namespace Rendario.Types
{
    public enum TimeUnit { Seconds, MicroSeconds }

    public enum BeamType { Electron }

    /// <summary>A time, kept in seconds.</summary>
    public struct TimeValue
    {
        private readonly double seconds;

        public TimeValue(double value, TimeUnit unit)
        {
            seconds = unit == TimeUnit.MicroSeconds ? value * 1e-6 : value;
        }

        public double GetValue(TimeUnit unit) => unit == TimeUnit.MicroSeconds ? seconds * 1e6 : seconds;
    }

    /// <summary>A length in metres.</summary>
    public struct LengthValue
    {
        public LengthValue(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }
    }
}

namespace Rendario.Applications.Perseus.Base.Types
{
    public struct Length
    {
        public double Micrometers { get; private set; }

        public static Length FromMicrometers(double micrometers) => new Length { Micrometers = micrometers };
    }

    public struct Angle
    {
        public double Degrees { get; private set; }

        public static Angle FromDegrees(double degrees) => new Angle { Degrees = degrees };
    }

    /// <summary>A stage position; an axis that is not known is null.</summary>
    public class Position
    {
        public Position(Length? x, Length? y, Length? z, Angle? r, Angle? at, Angle? bt)
        {
            X = x; Y = y; Z = z; R = r; AT = at; BT = bt;
        }

        public Length? X { get; }
        public Length? Y { get; }
        public Length? Z { get; }
        public Angle? R { get; }
        public Angle? AT { get; }
        public Angle? BT { get; }
    }
}
