/*
 * Captures a structural line load: two force vectors, two moment vectors, the start and end points
 * and the projected flag. It writes them after the base record. The endpoints are passed through
 * the document's project location transform when the object is built, so the serialized
 * coordinates are in that transformed frame. A failing conversion here is not caught and
 * propagates out of the constructor.
 */
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RevitApiDLL
{
    public class LoadActionLine : LoadAction
    {
        private readonly XYZ _force1;
        private readonly XYZ _force2;
        private readonly XYZ _moment1;
        private readonly XYZ _moment2;
        private readonly XYZ _sp;
        private readonly XYZ _ep;
        private readonly bool _projected;

        public LoadActionLine(LineLoad load, ExportToAxis exportObj) : base(load, exportObj)
        {
            AType = ActionType.eatLine;
            _force1 = ConvertValue(load.ForceVector1, ActionType.eatLine, true);
            _force2 = ConvertValue(load.ForceVector2, ActionType.eatLine, true);
            // Moments pass false as the third ConvertValue argument, while forces pass true.
            _moment1 = ConvertValue(load.MomentVector1, ActionType.eatLine, false);
            _moment2 = ConvertValue(load.MomentVector2, ActionType.eatLine, false);
            _sp = load.StartPoint;
            _ep = load.EndPoint;
            // The transform is read from the element's own document, so the endpoints are mapped
            // with that document's project location.
            var t = Utils.GetProjectLocationTransform(FElem.Document);
            _sp = t.OfPoint(_sp);
            _ep = t.OfPoint(_ep);
            _projected = load.IsProjected;
        }

        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);
            // The write order differs from the field order. The projected flag comes first, then
            // the forces, the moments and the endpoints, and readers depend on this sequence.
            writer.WriteBoolean(_projected, prefix, nameof(_projected));
            writer.WriteXYZ(_force1, prefix, nameof(_force1));
            writer.WriteXYZ(_force2, prefix, nameof(_force2));
            writer.WriteXYZ(_moment1, prefix, nameof(_moment1));
            writer.WriteXYZ(_moment2, prefix, nameof(_moment2));
            writer.WriteXYZ(_sp, prefix, nameof(_sp));
            writer.WriteXYZ(_ep, prefix, nameof(_ep));
        }
    }
}
