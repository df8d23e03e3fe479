/*
 * Reads a stage position from a sem:Position child of a TFS XML node and stores it as a
 * TfsPosition. TryRead first resets the stored value and then finds the child in the SEM
 * namespace. It reads X, Y, Z and Focus as micrometres and R, AT and BT as degrees, and each of
 * these may be absent. When a microscope manager is given, the position is converted from
 * mechanical to stage coordinates before it is stored. The method returns false when the child is
 * missing.
 */
using Rendario.Applications.Perseus.Plugin.SEM.Interoperability;
using Maps.Common.Utils.TfsImageMatrix;
using Maps.Plugins.Interfaces.Services.TfsDataReaderService;
using System.Xml;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin.DataReaders
{
    public class SemPositionReader : TfsDataValueReaderBase<TfsPosition>
    {
        private const string semNamespace = @"http://www.vendor.example/schemas/sem";
        public SemPositionReader(Manager.SemMicroscopeManager microscopeManager)
        {
            this.microscopeManager = microscopeManager;
        }
        private Manager.SemMicroscopeManager microscopeManager;
        public override bool TryRead(XmlNode xmlNode, ITfsDataReaderContext context)
        {
            // Clears any value from an earlier call, so a false return leaves nothing stale
            // behind.
            ResetValue();
            var nsMgr = new XmlNamespaceManager(xmlNode.OwnerDocument.NameTable);
            // Binds the sem prefix that the XPath query below depends on.
            if (!nsMgr.HasNamespace("sem")) nsMgr.AddNamespace("sem", semNamespace);
            // Matches only a direct child named Position in that namespace, not deeper
            // descendants.
            var posNode = xmlNode.SelectSingleNode("sem:Position", nsMgr);
            if (posNode != null)
            {
                // Values are read as nullable doubles, and a null is carried through below as a
                // null Length or Angle.
                double? x = Read<double?>("X", posNode, context);
                double? y = Read<double?>("Y", posNode, context);
                double? z = Read<double?>("Z", posNode, context);
                double? r = Read<double?>("R", posNode, context);
                double? at = Read<double?>("AT", posNode, context);
                double? bt = Read<double?>("BT", posNode, context);
                // The linear axes are taken as micrometres and the rotation and tilts as degrees;
                // for example, X = 12.5 becomes 12.5 µm and R = 90 becomes 90°.
                var position = new Rendario.Applications.Perseus.Base.Types.Position(
                    x == null ? null : (Rendario.Applications.Perseus.Base.Types.Length?)Rendario.Applications.Perseus.Base.Types.Length.FromMicrometers(x.Value),
                    y == null ? null : (Rendario.Applications.Perseus.Base.Types.Length?)Rendario.Applications.Perseus.Base.Types.Length.FromMicrometers(y.Value),
                    z == null ? null : (Rendario.Applications.Perseus.Base.Types.Length?)Rendario.Applications.Perseus.Base.Types.Length.FromMicrometers(z.Value),
                    r == null ? null : (Rendario.Applications.Perseus.Base.Types.Angle?)Rendario.Applications.Perseus.Base.Types.Angle.FromDegrees(r.Value),
                    at == null ? null : (Rendario.Applications.Perseus.Base.Types.Angle?)Rendario.Applications.Perseus.Base.Types.Angle.FromDegrees(at.Value),
                    bt == null ? null : (Rendario.Applications.Perseus.Base.Types.Angle?)Rendario.Applications.Perseus.Base.Types.Angle.FromDegrees(bt.Value)
                    );
                // Without a manager the position is stored as read. With a manager, its Stage must
                // implement ISemStage, otherwise the cast throws InvalidCastException.
                if (microscopeManager != null)
                {
                    position = ((ISemStage)microscopeManager.Stage).MechanicalToStage(position);
                }
                // Focus is read separately and does not go through the stage conversion, so it
                // keeps the file's micrometre value.
                double? focus = Read<double?>("Focus", posNode, context);
                SetValue(new TfsPosition(position, focus == null ? null : (Rendario.Applications.Perseus.Base.Types.Length?)Rendario.Applications.Perseus.Base.Types.Length.FromMicrometers(focus.Value)));
                return true;
            }
            else
            {
                // With no Position child, the value stays reset from the start of the call.
                return false;
            }
        }
    }
}
