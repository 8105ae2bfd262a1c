/*
 * Builds AxisVM binary test files one field at a time through a single BinaryWriter. Create opens
 * the file and WriteHeader comes first; the other helpers then append levels, outlines, regions,
 * sections, materials and linear members in the order the test calls them. No helper writes a
 * length or offset for its own record, so a reader stays in step only if each helper writes
 * exactly these fields, in this order and count. WriteRegion builds on WriteMatrix, WriteXYZ and a
 * contour callback such as WriteRectangle or WriteCircle, and WriteSection ends with a
 * WriteRectangle outline.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace RevitApiDLL.Tests
{
    /// <summary>
    /// Writes AxisVM files in the layout ImportFromAxis reads (PreRead, then Read), for the import and workflow tests.
    /// Lengths in metres.
    /// </summary>
    internal static class AxisFile
    {
        /// <summary>
        /// File.Create replaces any file already at the path, and Encoding.Unicode makes the
        /// writer's own string encoding UTF-16; the caller owns the writer and must dispose it to
        /// flush and close the file.
        /// </summary>
        public static BinaryWriter Create(string file) => new BinaryWriter(File.Create(file), Encoding.Unicode);

        /// <summary> Version, project info with a 4×3 preview, quantities and the workflow GUID table's count. </summary>
        public static void WriteHeader(BinaryWriter w, int version, string project, string engineer, string comment,
            bool workFlow, int[] quantities, uint guidCount)
        {
            w.WriteInt32(version, "", "Version");
            w.WriteString(project, "ProjectInfo", "Project");
            w.WriteString(engineer, "ProjectInfo", "Engineer");
            w.WriteString(comment, "ProjectInfo", "Annotation");
            w.WriteDouble(1.0, "ProjectInfo", "LengthScale");
            using (var png = new MemoryStream())
            {
                // The preview is a blank 4×3 PNG, written as its byte count followed by the bytes,
                // so a reader can step over it by that size.
                new Bitmap(4, 3).Save(png, ImageFormat.Png);
                w.WriteInt32((int)png.Length, "ProjectInfo", "Preview.Size");
                w.Write(png.ToArray());
            }
            w.WriteBoolean(workFlow, "ProjectInfo", "WorkFlowCompatible");
            // columns, beams, walls, floors, foundations, reinforcements
            foreach (int count in quantities)
                w.WriteInt32(count, "Quantities", "");
            // Plain BinaryWriter.Write(uint): four little-endian bytes with no labels, ending the
            // header.
            w.Write(guidCount);
        }

        public static void WriteXYZ(BinaryWriter w, double x, double y, double z)
        {
            w.WriteDouble(x, "XYZ", "x");
            w.WriteDouble(y, "XYZ", "y");
            w.WriteDouble(z, "XYZ", "z");
        }

        public static void WriteMatrix(BinaryWriter w, params double[] rows)
        {
            // Writes the values in the order given and with no count, so callers must pass exactly
            // as many as the reader takes for a matrix.
            foreach (double v in rows)
                w.WriteDouble(v, "Matrix", "");
        }

        /// <summary> Level 1 at 0 m and Level 2 at 3 m. </summary>
        public static void WriteLevels(BinaryWriter w)
        {
            // The count must match the two records that follow, each being name, height in metres,
            // then ID.
            w.WriteInt32(2, "Levels", "Count");
            w.WriteString("Level 1", "Level", "Name");
            w.WriteDouble(0.0, "Level", "z");
            w.WriteInt32(1, "Level", "ID");
            w.WriteString("Level 2", "Level", "Name");
            w.WriteDouble(3.0, "Level", "z");
            w.WriteInt32(2, "Level", "ID");
        }

        public static void WriteRectangle(BinaryWriter w, double x1, double y1, double x2, double y2)
        {
            // Edge i runs from corner i to corner (i + 1) % 4, so the last edge closes the loop:
            // for (0,0)-(2,1) the edges are (0,0)→(2,0), (2,0)→(2,1), (2,1)→(0,1) and (0,1)→(0,0).
            double[][] corners = { new[] { x1, y1 }, new[] { x2, y1 }, new[] { x2, y2 }, new[] { x1, y2 } };
            w.WriteInt32(1, "Polygons", "Count");
            w.WriteInt32(4, "Edges", "Count");
            for (int i = 0; i < 4; i++)
            {
                w.WriteDouble(corners[i][0], "Edge", "X1");
                w.WriteDouble(corners[i][1], "Edge", "Y1");
                w.WriteDouble(corners[(i + 1) % 4][0], "Edge", "X2");
                w.WriteDouble(corners[(i + 1) % 4][1], "Edge", "Y2");
                w.WriteByte((byte)eEdgeType.EtLine, "Edge", "EdgeType");
            }
        }

        /// <summary> A circle of one arc edge about (cx, cy), starting and ending at (cx + r, cy). </summary>
        public static void WriteCircle(BinaryWriter w, double cx, double cy, double r)
        {
            w.WriteInt32(1, "Polygons", "Count");
            w.WriteInt32(1, "Edges", "Count");
            // Start and end are the same point, so X1..Y2 repeat it: cx = 1, cy = 2, r = 0.5
            // writes 1.5, 2, 1.5, 2.
            foreach (double c in new[] { cx + r, cy, cx + r, cy })
                w.WriteDouble(c, "Edge", "X1..Y2");
            w.WriteByte((byte)eEdgeType.EtCircleArc, "Edge", "EdgeType");
            w.WriteDouble(cx, "Edge", "Cpx");
            w.WriteDouble(cy, "Edge", "Cpy");
            w.WriteBoolean(true, "Edge", "PositiveAngle");
        }

        /// <summary>
        /// A region of material 1 that is not a wall: its local axes (matrix rows), the plane at z along the local z, the
        /// contour and, when hollow, a hollow-core record.
        /// </summary>
        public static void WriteRegion(BinaryWriter w, int id, int level, double[] matrix, double z, double thickness,
            Action<BinaryWriter> contour, bool hollow = false)
        {
            w.WriteBoolean(false, "Regio", "FIsWall");
            WriteMatrix(w, matrix);
            // The plane height goes in twice, as a single value and as the point (0, 0, z).
            w.WriteDouble(z, "Regio", "FzKoord");
            WriteXYZ(w, 0, 0, z);
            w.WriteDouble(thickness, "Regio", "FVastagsag");
            w.WriteInt32(1, "Regio", "FAnyagIndex");
            w.WriteInt32(level, "Regio", "FSzintIndex");
            w.WriteInt32(id, "Regio", "FRegioId");
            w.WriteString("", "Regio", "guid");
            contour(w);
            // Only the fourth of these five flags follows hollow, and the hollow-core record below
            // is written only when it is true, so the flag and the record always agree.
            foreach (bool flag in new[] { false, false, false, hollow, false })
                w.WriteBoolean(flag, "Regio", "FKulpontos..FKompozit");
            if (hollow)
            {
                w.WriteBoolean(true, "FUregRec", "RDef");
                WriteXYZ(w, 0, 0, 0);
                w.WriteInt32(0, "FUregRec", "RIrany");
                w.WriteDouble(0.05, "FUregRec", "Rd");
                w.WriteByte((byte)eUregTipus.UtEgyedi, "FUregRec", "RUregTipus");
            }
            w.WriteBoolean(false, "Regio", "FAgyazott");
        }

        /// <summary> A rectangular b × h section with its parameters and outline. </summary>
        public static void WriteSection(BinaryWriter w, string name, double b, double h)
        {
            w.WriteString(name, "Section", "Name");
            w.WriteInt32((int)eSzelvenyAlak.SzAlak_Teglalap, "Section", "RTipus");
            // Twelve values: b, h, six zeros, area b·h, a zero, then b·h³/12 and h·b³/12; for b =
            // 0.3 and h = 0.5 that is area 0.15, then 0.003125 and 0.001125.
            foreach (double v in new[] { b, h, 0, 0, 0, 0, 0, 0, b * h, 0, b * h * h * h / 12, h * b * b * b / 12 })
                w.WriteDouble(v, "Section", "Szelvenyrec");
            w.WriteInt32(2, "Section", "ParamCount");
            w.WriteString("b", "Section", "Param");
            w.WriteDouble(b, "Section", "Param");
            w.WriteString("h", "Section", "Param");
            w.WriteDouble(h, "Section", "Param");
            // The outline is centred on the origin: b = 0.3, h = 0.5 gives corners (−0.15, −0.25)
            // to (0.15, 0.25).
            WriteRectangle(w, -b / 2, -h / 2, b / 2, h / 2);
        }

        public static void WriteMaterial(BinaryWriter w, string name, AxisMaterialType type, double e)
        {
            w.WriteInt32(0, "Material", "_rNemzSzabvKod");
            w.WriteString(name, "Material", "RNev");
            w.WriteString("EC", "Material", "_rNemzSzabvNev");
            w.WriteString("EN", "Material", "_rMerSzabvNev");
            w.WriteInt32((int)type, "Material", "RTipKod");
            // 94 doubles with the modulus e first and the rest zero, then one byte and 11 more
            // zeros; changing either count shifts every field written after it.
            for (int i = 0; i < 94; i++)
                w.WriteDouble(i == 0 ? e : 0.0, "Material", "");
            w.WriteByte(0, "Material", "_rFaTipus");
            for (int i = 0; i < 11; i++)
                w.WriteDouble(0.0, "Material", "");
        }

        /// <summary> A straight member from point p1 to p2 (indexes of the XYZ list, from 1), fixed at both ends. </summary>
        public static void WriteLinear(BinaryWriter w, int id, string guid, bool column, int level, int p1, int p2, int section,
            int material, double[] matrix)
        {
            w.WriteInt32(id, "Linear", "FSzerkelemId");
            w.WriteBoolean(column, "Linear", "FIsColumn");
            w.WriteInt32(level, "Linear", "FSzintIndex");
            WriteMatrix(w, matrix);
            w.WriteString(guid, "Linear", "guid");
            w.WriteInt32(p1, "Line", "R1");
            w.WriteInt32(p2, "Line", "R2");
            w.WriteByte((byte)eVonalGeomTip.VgtEgyenes, "Line", "RVonalGeomTip");
            // The same section index goes to both ends, so the member keeps one section along its
            // length.
            w.WriteInt32(section, "Linear", "FSzelv1");
            w.WriteInt32(section, "Linear", "FSzelv2");
            w.WriteInt32(material, "Linear", "FAnyagSz");
            w.WriteByte(1, "Linear", "FLokX");
            w.WriteInt32(0, "Linear", "FKapcsRegio1");
            w.WriteInt32(0, "Linear", "FKapcsRegio2");
            w.WriteBoolean(false, "Linear", "FBorda");
            w.WriteBoolean(false, "Linear", "FVanBordaExc");
            w.WriteBoolean(false, "Linear", "FVanRudExc");
            w.WriteByte((byte)eBordaExcTip.EtKozepso, "Linear", "FExcType");
            WriteXYZ(w, 0, 0, 0);
            WriteXYZ(w, 0, 0, 0);
            w.WriteByte((byte)eReferenciaTipus.RefNincs, "Referencia", "Tipus");
            // The ten reference values are written even though the reference type is none.
            for (int i = 0; i < 10; i++)
                w.WriteDouble(0.0, "Referencia", "");
            // Fourteen joint records, each of type Fix with stiffness 1e8, give the fixed ends the
            // summary describes.
            for (int i = 0; i < 14; i++)
            {
                w.WriteInt32((int)CsukloTip.Fix, "Csuklo", "Tipus");
                w.WriteDouble(1e8, "Csuklo", "Merevseg");
            }
        }
    }
}
