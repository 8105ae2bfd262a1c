/*
 * Wraps a Revit column as linear element data, so columns share the constructor logic and stream
 * layout of LinearElementData unchanged.
 */
namespace RevitApiDLL
{
    using System.IO;

    using Autodesk.Revit.DB;

    public class ColumnData : LinearElementData
    {
        public ColumnData(Element column, ExportToAxis exportObj)
            : base(column, exportObj)
        {

        }

        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);
        }
    }
}
