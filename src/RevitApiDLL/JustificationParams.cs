namespace RevitApiDLL
{
    using System.IO;

    using Autodesk.Revit.DB.Structure;

    /// <summary>
    /// How a linear element's section sits on its location line (Revit's yz justification).
    /// </summary>
    public class JustificationParams
    {
        public YZJustificationOption YzJustification = YZJustificationOption.Uniform;

        public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            writer.WriteInt32((int)YzJustification, prefix, nameof(YzJustification));
        }
    }
}
