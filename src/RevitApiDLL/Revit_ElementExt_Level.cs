/*
 * Writes a level's UniqueId, its element id as text, its name and its elevation in meters to the
 * binary stream, in that fixed order. Any reader has to consume the fields in the same order.
 */
using Autodesk.Revit.DB;
using System.IO;

namespace RevitApiDLL
{
    public static class RevitLevelExtension
    {
        public static Logger Log = Logger.GetChannel("RevitLevelExt.", eLogLevel.Info);

        public static void WriteToStream(this Level level, BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            double z = ExportData.AsMeter(level.Elevation);

            string fid = level.UniqueId;
            ElementId fElementId = level.Id;
            string name = level.Name;

            writer.WriteString(fid, prefix, "fid");
            writer.WriteString(fElementId.ToString(), prefix, "fElementId");
            writer.WriteString(name, prefix, "name");
            writer.WriteDouble(z, prefix, "elev");
        }

    }
}
