using System.Drawing;
using System.IO;

namespace RevitApiDLL
{
    /// <summary>
    /// A fájl projektadatai és előnézeti képe.
    /// Stream (a forma az exporté, ProjectInfo.WriteToStream, src/DLL20xx/AxisExport.cs): string Project; string Engineer;
    /// string Annotation; double LengthScale; Int32 képméret, majd annyi bájt kép (PNG; 0 esetén nincs kép);
    /// version >= 3: bool WorkFlowCompatible.
    /// </summary>
    public class ProjectInfoImport
    {
        internal string Project = "";
        internal string Engineer = "";
        internal string Annotation = "";
        internal double LengthScale = 1.0;
        internal Bitmap ScreenShot;
        internal bool WorkFlowCompatible;

        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            Project = reader.ReadString(prefix, nameof(Project));
            Engineer = reader.ReadString(prefix, nameof(Engineer));
            Annotation = reader.ReadString(prefix, nameof(Annotation));
            LengthScale = reader.ReadDouble(prefix, nameof(LengthScale));
            int size = reader.ReadInt32(prefix, "Preview.Size");
            if (size > 0)
            {
                ScreenShot = new Bitmap(new MemoryStream(reader.ReadBytes(size)));
            }
            if (version >= 3)
            {
                WorkFlowCompatible = reader.ReadBoolean(prefix, nameof(WorkFlowCompatible));
            }
        }
    }
}
