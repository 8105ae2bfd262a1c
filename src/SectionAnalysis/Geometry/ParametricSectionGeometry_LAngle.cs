/*
 * Describes an angle section by its height, width, two leg thicknesses and two fillet radii in
 * millimetres, and can write these to a binary stream or draw a dimensioned preview. CalcPoints
 * traces the outline from the top-left corner: across the top of the vertical leg, round its tip
 * fillet, down the inner face and round the root fillet. It continues along the top of the
 * horizontal leg, round that leg's tip fillet and back along the outer edges. Draw scales the
 * section into the box, fills the outline and takes the radius label positions from the first two
 * arc entries.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionAnalysis.Utilities;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace RevitApiDLL.SectionAnalysis.Geometry
{
	public class ParametricSectionGeometry_LAngle : ParametricSectionGeometry
	{
		/// <summary>
		/// Section dimensions in millimetres. tw is the thickness of the vertical leg and tf that
		/// of the horizontal leg, as CalcPoints uses them.
		/// </summary>
		private double H;
		private double B;
        private double tf;
        private double tw;
        private double r1;
        private double r2;

        /// <summary>
        /// Reads the dimensions from a general W-type Revit section and converts them to
        /// millimetres. r1 comes from FlangeFillet and r2 from WebFillet.
        /// </summary>
        public ParametricSectionGeometry_LAngle(StructuralSectionGeneralW lAngle, StructuralSectionShape shape)
            : base(shape)
		{
            H = UnitUtils.ConvertFromInternalUnits(lAngle.Height, UnitTypeId.Millimeters);
            B = UnitUtils.ConvertFromInternalUnits(lAngle.Width, UnitTypeId.Millimeters);
            tf = UnitUtils.ConvertFromInternalUnits(lAngle.FlangeThickness, UnitTypeId.Millimeters);
            tw = UnitUtils.ConvertFromInternalUnits(lAngle.WebThickness, UnitTypeId.Millimeters);
            r1 = UnitUtils.ConvertFromInternalUnits(lAngle.FlangeFillet, UnitTypeId.Millimeters);
            r2 = UnitUtils.ConvertFromInternalUnits(lAngle.WebFillet, UnitTypeId.Millimeters);
		}

		public ParametricSectionGeometry_LAngle()
            : base(StructuralSectionShape.LAngle)
        {
            H = 200;
            B = 150;
            tf = 15;
            tw = 15;
            r1 = 15;
            r2 = 10;
		}

        /// <summary>
        /// Stores the values as given, with no unit conversion, unlike the Revit constructor.
        /// </summary>
        public ParametricSectionGeometry_LAngle(double _H, double _B, double _tf, double _tw, double _r1, double _r2)
            :base(StructuralSectionShape.LAngle)
        {
            H = _H;
            B = _B;
            tf = _tf;
            tw = _tw;
            r1 = _r1;
            r2 = _r2;
        }
		
		/// <summary>
		/// Writes the base data first, then H, B, tf, tw, r1, r2 in that order. Reordering these
		/// lines changes the stream layout.
		/// </summary>
		public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
		{
			// Veroinformáció kiírása:
			base.WriteToStream(writer, FileVersion, prefix);

			writer.WriteDouble(H, prefix, "H");
			writer.WriteDouble(B, prefix, "B");
            writer.WriteDouble(tf, prefix, "tf");
            writer.WriteDouble(tw, prefix, "tw");
            writer.WriteDouble(r1, prefix, "r1");
            writer.WriteDouble(r2, prefix, "r2");
		}
		
		/// <summary>
		/// The Index values match the order used by WriteToStream.
		/// </summary>
		protected override List<ParamNameOrderRec> GetParamNames()
		{
            List<ParamNameOrderRec> result = new List<ParamNameOrderRec>();
            result.Add(new ParamNameOrderRec { Index = 0, Name = "H" });
            result.Add(new ParamNameOrderRec { Index = 1, Name = "B" });
            result.Add(new ParamNameOrderRec { Index = 2, Name = "tf" });
            result.Add(new ParamNameOrderRec { Index = 3, Name = "tw" });
            result.Add(new ParamNameOrderRec { Index = 4, Name = "r1" });
            result.Add(new ParamNameOrderRec { Index = 5, Name = "r2" });

			return result;
		}

        /// <summary>
        /// With the sample dimensions (H 200, B 150, tf 15, tw 15, r1 15, r2 10), Ratio 1 and
        /// TopLeft at the origin, the outline goes to (5,0) and arcs about (5,10) to (15,10). It
        /// runs down to (15,170), arcs about (30,170) to (30,185) and runs to (140,185). It then
        /// arcs about (140,195) to (150,195), goes to (150,200) and (0,200), and returns to the
        /// origin.
        /// </summary>
        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            List.Clear();

            float _tf = (float)(Ratio * tf);
            float _tw = (float)(Ratio * tw);

            float _H = (float)(Ratio * H);
            float _B = (float)(Ratio * B);
            float _r1 = (float)(Ratio * r1);
            float _r2 = (float)(Ratio * r2);

            // Centre of the tip fillet at the top of the vertical leg, r2 in from that leg's inner
            // face.
            PointF O1 = new PointF(TopLeft.X + _tw - _r2, TopLeft.Y + _r2);

            PointF P = new PointF(TopLeft.X, TopLeft.Y);
            PointF Q = new PointF(TopLeft.X + _tw - _r2, TopLeft.Y);
            PointF O = new PointF();
            AddNextLine(ref P, ref Q, List);
            Q.X = TopLeft.X + _tw;
            Q.Y = TopLeft.Y + _r2;
            O = O1;
            AddNextArc(ref P, ref Q, O, List, true);
            // Stops r1 above the top face of the horizontal leg, so the root fillet can turn
            // there.
            Q.Y = TopLeft.Y + _H - _tf - _r1;
            AddNextLine(ref P, ref Q, List);
            // The root fillet centre is r1 to the right of this point, and the arc ends r1 below
            // the centre, on the top face of the horizontal leg.
            O1 = Q;
            O1.X = O1.X + _r1;
            Q = O1;
            Q.Y = Q.Y + _r1;
            O = O1;
            AddNextArc(ref P, ref Q, O, List, true);
            // Stops r2 short of the right edge, leaving room for the tip fillet of the horizontal
            // leg.
            Q.X = TopLeft.X + _B - _r2;
            AddNextLine(ref P, ref Q, List);
            Q.X = TopLeft.X + _B;
            // The tip arc ends on the right edge, r2 below the top of that leg, with its centre r2
            // to the left.
            Q.Y = TopLeft.Y + _H - _tf + _r2;
            O1 = Q;
            O1.X = O1.X - _r2;
            O = O1;
            AddNextArc(ref P, ref Q, O, List, true);
            Q.Y = TopLeft.Y + _H;
            AddNextLine(ref P, ref Q, List);
            Q.X = TopLeft.X;
            AddNextLine(ref P, ref Q, List);
            Q = TopLeft;
            AddNextLine(ref P, ref Q, List);
        }

		public override void Draw(Graphics g, bool Enabled)
		{
			base.Draw(g, Enabled);

            // Paraméterek ellenõrzése => Ne rajzoljunk, ha nem 0-tól eltérõ számok.
            if (H == 0 || B == 0 || tf == 0 || tw == 0)
            {
                // Returns after the base drawing when H, B, tf or tw is zero. This also keeps the
                // ratio below from dividing by zero.
                return;
            }

			float ratio = 1;
            // Scales by the larger of H and B. In either branch, ratio times H comes out equal to
            // h1.
            if (H > B)
            {
                ratio = (float)(h1 / H);
                w1 = ratio * (float)B;
            }
            else
            {
                ratio = (float)(w1 / B);
                h1 = ratio * (float)H;
            }

            PointF TopLeft = CalculateCenteredTopLeft(w1, h1);
			Pen DrawPen = new Pen(KonturSzin, 1);
            SolidBrush DrawBrush = new SolidBrush(KitoltesSzin);

            List<DrawLineGeomRec> List = new List<DrawLineGeomRec>();
            CalcPoints(TopLeft, ratio, ref List);

            // Szakasz kirajzolása:
            DrawPolygon(g, List, DrawBrush, DrawPen);

            // Méretek:
            DrawDimension(g, new PointF(TopLeft.X + (float)(0.6 * w1), TopLeft.Y + (float)(ratio * H)),
                new PointF(TopLeft.X + (float)(0.6 * w1), TopLeft.Y + (float)(ratio * (H - tf))),
                ImageCP, "tf", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y),
                ImageCP, "H", SzovegFont, 1);
            // Because ratio*H equals h1, the B dimension runs along the bottom edge, under the
            // horizontal leg.
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y + (float)(ratio * H)), new PointF(TopLeft.X + w1, TopLeft.Y + (float)(ratio * H)),
                ImageCP, "B", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y + 0.5f * h1), new PointF(TopLeft.X + (float)(ratio * tw), TopLeft.Y + 0.5f * h1),
                ImageCP, "tw", SzovegFont, 1);
            PointF O1 = new PointF();
            PointF O2 = new PointF();
            // Counting one entry per Add call in CalcPoints, entry 1 is the vertical leg's tip
            // fillet and entry 3 the root fillet. Reordering CalcPoints moves these indices.
            O2 = List[1].CP;
            O1 = List[3].CP;
            DrawRadiusDimension(g, O1, (float)(ratio * r1), "r1", SzovegFont, DimOrient.edoSW, true);
            DrawRadiusDimension(g, O2, (float)(ratio * r2), "r2", SzovegFont, DimOrient.edoNE, false);

			// Ha tiltott a módosító, akkor kereszt a kép belsejébe:
			if (!Enabled)
			{
				DrawDisabledSign(g);
			}
		}
	}
}
