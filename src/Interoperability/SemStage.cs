/*
 * Shifts positions between mechanical and stage coordinates: MechanicalToStage subtracts the stage
 * origin and MoveTo adds it back before moving the device. Both share one helper that offsets only
 * X, Y and Z by the origin the stage reports at that moment.
 */
using Rendario.Applications.Perseus.Base.Types;
using Rendario.Applications.Perseus.Plugin.SEM.Manager;
using XTUI_MAPS.ClientProxy;

namespace Rendario.Applications.Perseus.Plugin.SEM.Interoperability
{
    public interface ISemStage
    {
        Position MechanicalToStage(Position position);
    }

    /// <summary>
    /// The microscope's stage. Stage coordinates are the mechanical ones less the mechanical position
    /// of stage zero; rotation and tilts are the same in both.
    /// </summary>
    public class SemStage : ISemStage
    {
        private readonly MicroscopeStage stage;

        public SemStage(MicroscopeStage stage)
        {
            this.stage = stage;
        }

        public Position MechanicalToStage(Position position) => Shift(position, -1);

        public void MoveTo(Position position, SemPositionParameters parameters)
        {
            // Adds the origin, turning the stage position into the mechanical one the device moves
            // to.
            stage.MoveTo(Shift(position, 1));
        }

        private Position Shift(Position position, int sign)
        {
            var origin = stage.Origin;
            return new Position(Shift(position.X, origin.X, sign), Shift(position.Y, origin.Y, sign), Shift(position.Z, origin.Z, sign),
                position.R, position.AT, position.BT);
        }

        private static Length? Shift(Length? value, Length? origin, int sign)
        {
            // An unknown axis stays null, and a null origin axis counts as zero. For example,
            // mechanical X 10 µm with origin 4 µm and sign −1 gives 6 µm.
            return value == null ? value : Length.FromMicrometers(value.Value.Micrometers + sign * (origin?.Micrometers ?? 0));
        }
    }
}
