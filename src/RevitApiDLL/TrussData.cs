/*
 * Wraps a Revit truss as linear element data; it writes the inherited layout but rejects point
 * storage by throwing RevitAxisExportException.
 */
namespace RevitApiDLL
{
    using System.IO;

    using Autodesk.Revit.DB;

    public class TrussData : LinearElementData
    {
        public TrussData(Element truss, ExportToAxis exportObj)
            : base(truss, exportObj)
        {

        }

        /// <summary>
        /// Calling this for a truss always throws.
        /// </summary>
        public override void StorePoints()
        {
            throw new RevitAxisExportException("Unhandled case");
        }
	    
        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);
        }
    }
}
