/*
 * Wraps a Revit beam as linear element data; its construction and binary output are entirely
 * inherited from LinearElementData.
 */
namespace RevitApiDLL
{
    using System.IO;

    using Autodesk.Revit.DB;

    public class BeamData : LinearElementData
    {
        public BeamData(Element beam, ExportToAxis exportObj)
            : base(beam, exportObj)
        {
        }

        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);
        }
    }
}
