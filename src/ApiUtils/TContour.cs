using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
    /// <summary>
    /// Vasalási kontúr egy régióban.
    /// Stream: Int32 ID; Int32 RebarDescriptorID; Int32 n; n × XYZ (3 double, m) a kontúr pontjai.
    /// </summary>
    public class TContour
    {
        public int ID;
        public int RebarDescriptorID;
        public readonly List<XYZ> Points = new List<XYZ>();

        public void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            ID = reader.ReadInt32(prefix, nameof(ID));
            RebarDescriptorID = reader.ReadInt32(prefix, nameof(RebarDescriptorID));
            int count = reader.ReadInt32(prefix, "PointCount");
            for (int i = 0; i < count; i++)
            {
                Points.Add(reader.ReadXYZ(prefix, $"Point[{i}]"));
            }
        }
    }
}
