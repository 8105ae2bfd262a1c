/*
 * Represents a point load: the base records case and placement, then the force and moment vectors
 * are converted and the point is converted to metres, and all three are appended after the base
 * stream fields.
 */
namespace RevitApiDLL
{
    using System.IO;

    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;

    public class LoadActionPoint : LoadAction
    {
        private readonly XYZ _force;
        private readonly XYZ _moment;
        private readonly XYZ _point;

        public LoadActionPoint(PointLoad load, ExportToAxis exportObj)
            : base(load, exportObj)
        {
            // Assigned after the base constructor, so the base constructor still sees the default
            // action type.
            AType = ActionType.eatPoint;
            _force = ConvertValue(load.ForceVector, ActionType.eatPoint, true);
            _moment = ConvertValue(load.MomentVector, ActionType.eatPoint, false);
            _point = load.Point.AsMeter();
        }

        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);

            _force.WriteXYZ(writer, prefix, "_force");
            _moment.WriteXYZ(writer, prefix, "_moment");
            _point.WriteXYZ(writer, prefix, "_point");
        }
    }
}
