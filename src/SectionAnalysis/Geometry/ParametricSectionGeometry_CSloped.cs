/*
 * Describes a sloped-flange channel by its height, width, flange and web thicknesses and two
 * fillet radii in millimetres, and can write these to a binary stream or draw a dimensioned
 * preview. CalcCircleParams works out, in unscaled millimetres measured from the flange tip, where
 * the sloped flange face meets the two fillets. CalcPoints scales those points and reflects them
 * so the tip lies on the right. It then builds the outline from the top-left corner, reflecting
 * again across mid-height for the bottom flange. Draw fits the section to the box, fills the
 * outline and reads the fillet centres back from fixed entries of the outline list.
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
	public class ParametricSectionGeometry_CSloped : ParametricSectionGeometry
	{
		/// <summary>
		/// Section dimensions in millimetres. The Revit constructor converts them from internal
		/// units, while the other constructors store them unchanged.
		/// </summary>
		private double H;
		private double B;
        private double tf;
        private double tw;
        private double r1;
        private double r2;

        /// <summary>
        /// Passes the caller's shape on to the base. r1 is taken from FlangeFillet and r2 from
        /// WebFillet.
        /// </summary>
        public ParametricSectionGeometry_CSloped(StructuralSectionCSlopedFlange cSloped, StructuralSectionShape shape)
            : base(shape)
		{
            H = UnitUtils.ConvertFromInternalUnits(cSloped.Height, UnitTypeId.Millimeters);
            B = UnitUtils.ConvertFromInternalUnits(cSloped.Width, UnitTypeId.Millimeters);
            tf = UnitUtils.ConvertFromInternalUnits(cSloped.FlangeThickness, UnitTypeId.Millimeters);
            tw = UnitUtils.ConvertFromInternalUnits(cSloped.WebThickness, UnitTypeId.Millimeters);
            r1 = UnitUtils.ConvertFromInternalUnits(cSloped.FlangeFillet, UnitTypeId.Millimeters);
            r2 = UnitUtils.ConvertFromInternalUnits(cSloped.WebFillet, UnitTypeId.Millimeters);
		}

		public ParametricSectionGeometry_CSloped()
            : base(StructuralSectionShape.CSlopedFlange)
        {
            H = 300;
            B = 150;
            tf = 25;
            tw = 10;
            r1 = 15;
            r2 = 15;
		}

        public ParametricSectionGeometry_CSloped(double _H, double _B, double _tf, double _tw, double _r1, double _r2)
            :base(StructuralSectionShape.CSlopedFlange)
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
        /// Places both fillets against a sloped flange face whose slope Beta and reference distance
        /// B1 depend on whether H exceeds 300. The face passes depth tf at distance B1 from the
        /// flange tip. O1 and O2 receive the circle centres, M1 and M2 the tangent points on the
        /// face, and A the depth of the tip fillet centre.
        /// </summary>
        private void CalcCircleParams(ref double A, ref double Beta, ref PointF O1, ref PointF M1, ref PointF O2, ref PointF M2)
        {
            double B1 = 0;
            if (H <= 300)
            {
                Beta = 0.07982998571223732;
                // B1 is B/2 up to H 300 and (B - tw)/2 above. With the sample B 150 it is 75.
                B1 = B / 2.0;
            }
            else
            {
                Beta = 0.04995839572194277;
                B1 = (B - tw) / 2;
            }

            // _b is the horizontal run between the two centres, from x r2 to x B - tw - r1. With
            // the sample B 150, tw 10 and both radii 15 it is 110. _w is how much the face's depth
            // grows over that run.
            double _b = B - r1 - r2 - tw;
            double _w = Math.Tan(Beta) * _b;
            
            // Dividing by cos Beta turns each radius into the vertical gap between a centre and
            // the sloped face it touches.
            double d1 = r1 / Math.Cos(Beta);
            double d2 = r2 / Math.Cos(Beta);

            double _tf = tf;

            // At x r2 the face has depth tf - tan(Beta)·(B1 - r2). The tip fillet centre sits d2
            // above that depth, so the circle just touches the face.
            A = _tf - d2 - Math.Tan(Beta) * (B1 - r2);

            PointF _O1 = new PointF((float)r2, (float)A);
            // The root fillet lies on the far side of the face, so its centre depth is the face
            // depth at x B - tw - r1 plus d1.
            PointF _O2 = new PointF((float)(B - tw - r1), (float)(A + d2 + _w + d1));
            // Each tangent point is its centre moved by its own radius, perpendicular to the face
            // and toward it.
            PointF _M1 = new PointF((float)(r2 - Math.Sin(Beta) * r2), (float)(A + Math.Cos(Beta) * r2));
            PointF _M2 = new PointF((float)(B - tw - r1 + Math.Sin(Beta) * r1),
                (float)(_O2.Y - Math.Cos(Beta) * r1));

            O2 = _O2;
            O1.X = _O1.X;
            O1.Y = _O1.Y;
            M1 = _M1;
            M2 = _M2;

            if (H <= 300)
            {
                Beta = 85.426;
            }
            else
            {
                Beta = 87.138;
            }

        }

        /// <summary>
        /// Draw reads entries 2 and 6 of the list, which are the top tip arc and the bottom root
        /// arc when each Add call adds one entry. Inserting or removing a step here moves those
        /// indices.
        /// </summary>
        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            List.Clear();

            float _A = 0, _tw = (float)(Ratio * tw);

            float _H = (float)(Ratio * H);
            float _B = (float)(Ratio * B);

            // horzLine is the x of the vertical centre line and vertLine the y of the horizontal
            // one. The mirror calls use them under these names.
            float horzLine = TopLeft.X + _B * 0.5f;
            float vertLine = TopLeft.Y + _H * 0.5f;

            double Beta = 0;
            double A = 0;
            PointF O1 = new PointF();
            PointF M1 = new PointF();
            PointF O2 = new PointF();
            PointF M2 = new PointF();
            // The arguments go in swapped pairs against the parameter names. As a result, M1 and
            // M2 here hold the fillet centres and O1 and O2 the tangent points, and the arcs below
            // use them in those roles.
            CalcCircleParams(ref A, ref Beta, ref M1, ref O1, ref M2, ref O2);

            // The points arrive in millimetres relative to the top-left corner with the flange tip
            // at x 0, so they are scaled and offset first.
            M1.X = (float)(M1.X * Ratio + TopLeft.X);
            M1.Y = (float)(M1.Y * Ratio + TopLeft.Y);
            M2.X = (float)(M2.X * Ratio + TopLeft.X);
            M2.Y = (float)(M2.Y * Ratio + TopLeft.Y);
            O1.X = (float)(O1.X * Ratio + TopLeft.X);
            O1.Y = (float)(O1.Y * Ratio + TopLeft.Y);
            O2.X = (float)(O2.X * Ratio + TopLeft.X);
            O2.Y = (float)(O2.Y * Ratio + TopLeft.Y);

            // Reflecting across the vertical centre line moves the flange tip to the right edge,
            // where the outline first goes down.
            MirrorToVerticalLine(ref M1, horzLine);
            MirrorToVerticalLine(ref M2, horzLine);
            MirrorToVerticalLine(ref O1, horzLine);
            MirrorToVerticalLine(ref O2, horzLine);

            _A = (float)(A * Ratio);

            PointF P = new PointF(TopLeft.X, TopLeft.Y);
            PointF Q = new PointF(TopLeft.X + _B, TopLeft.Y);
            PointF O = new PointF();

            AddNextLine(ref P, ref Q, List);
            // The tip edge ends at the depth of the tip fillet centre, so the following arc starts
            // exactly r2 from that centre.
            Q.Y += _A;
            AddNextLine(ref P, ref Q, List);
            Q = O1;
            O = M1;
            AddNextArc(ref P, ref Q, O, List, true);
            Q = O2;
            AddNextLine(ref P, ref Q, List);
            // The root fillet ends on the web face at x tw, level with its centre, which puts the
            // end r1 from the centre.
            Q.X = TopLeft.X + _tw;
            Q.Y = M2.Y;
            O = M2;
            AddNextArc(ref P, ref Q, O, List, true);

            // Reflecting every stored point, including Q, across mid-height gives the bottom
            // flange. It is then walked in reverse: the root fillet first, the tip fillet last.
            MirrorToHorizontalLine(ref M1, vertLine);
            MirrorToHorizontalLine(ref M2, vertLine);
            MirrorToHorizontalLine(ref O1, vertLine);
            MirrorToHorizontalLine(ref O2, vertLine);
            MirrorToHorizontalLine(ref Q, vertLine);

            AddNextLine(ref P, ref Q, List);
            Q = O2;
            O = M2;
            AddNextArc(ref P, ref Q, O, List, true);
            Q = O1;
            AddNextLine(ref P, ref Q, List);
            Q.X = TopLeft.X + _B;
            // The bottom tip arc ends at H - A on the right edge, mirroring the top edge's end at
            // depth A.
            Q.Y = TopLeft.Y + _H - _A;
            O = M1;
            AddNextArc(ref P, ref Q, O, List, true);
            Q.Y = TopLeft.Y + _H;
            AddNextLine(ref P, ref Q, List);

            // Reflecting (B, H) across the vertical centre line gives the bottom-left corner.
            MirrorToVerticalLine(ref Q, horzLine);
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
            // Scales by the larger of H and B, so the section keeps its proportions inside the
            // box.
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
            DrawDimension(g, new PointF(TopLeft.X + (float)(0.5 * w1), TopLeft.Y + (float)(ratio * tf)),
                new PointF(TopLeft.X + (float)(0.5 * w1), TopLeft.Y),
                ImageCP, "tf", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y),
                ImageCP, "H", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y), new PointF(TopLeft.X + w1, TopLeft.Y),
                ImageCP, "B", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y + 0.5f * h1), new PointF(TopLeft.X + (float)(ratio * tw), TopLeft.Y + 0.5f * h1),
                ImageCP, "tw", SzovegFont, 1);
            PointF O1 = new PointF();
            PointF O2 = new PointF();
            // Entry 2 is the top flange's tip arc and entry 6 the bottom flange's root arc. That
            // is why O2 goes with r2 and O1 with r1.
            O2 = List[2].CP;
            O1 = List[6].CP;
            DrawRadiusDimension(g, O1, (float)(ratio * r1), "r1", SzovegFont, DimOrient.edoSW, true);
            DrawRadiusDimension(g, O2, (float)(ratio * r2), "r2", SzovegFont, DimOrient.edoSE, false);

			// Ha tiltott a módosító, akkor kereszt a kép belsejébe:
			if (!Enabled)
			{
				DrawDisabledSign(g);
			}
		}
	}
}
