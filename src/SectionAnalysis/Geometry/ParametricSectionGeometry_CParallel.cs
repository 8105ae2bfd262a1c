/*
 * Describes a parallel-flange channel by its height, width, flange and web thicknesses and one web
 * fillet radius, all held in millimetres, and can write these to a binary stream or draw a
 * dimensioned preview. Draw scales the section to fit the drawing box and asks CalcPoints for the
 * outline as a chain of line and arc entries starting at the top-left corner. It then fills that
 * outline and adds dimension labels. CalcPoints builds only the top flange and its fillet
 * directly, then reflects those points across the mid-height line for the lower fillet, so the
 * outline stays symmetric about half of H.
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
    public class ParametricSectionGeometry_CParallel : ParametricSectionGeometry
    {
		/// <summary>
		/// Section dimensions in millimetres. The Revit constructor converts them from internal
		/// units, while the other two constructors store them unchanged.
		/// </summary>
		private double H;
		private double B;
        private double tf;
        private double tw;
        private double r;

		/// <summary>
		/// Copies the channel's dimensions out of the Revit section and passes the caller's shape
		/// on to the base. The other constructors fix the shape to CParallelFlange instead.
		/// </summary>
		public ParametricSectionGeometry_CParallel(StructuralSectionCParallelFlange cParallel, StructuralSectionShape shape)
			: base(shape)
		{
			H = UnitUtils.ConvertFromInternalUnits(cParallel.Height, UnitTypeId.Millimeters);
			B = UnitUtils.ConvertFromInternalUnits(cParallel.Width, UnitTypeId.Millimeters);
            tf = UnitUtils.ConvertFromInternalUnits(cParallel.FlangeThickness, UnitTypeId.Millimeters);
            tw = UnitUtils.ConvertFromInternalUnits(cParallel.WebThickness, UnitTypeId.Millimeters);
            r = UnitUtils.ConvertFromInternalUnits(cParallel.WebFillet, UnitTypeId.Millimeters);
		}

		/// <summary>
		/// Fixed sample dimensions, used when no section is supplied.
		/// </summary>
		public ParametricSectionGeometry_CParallel()
			: base(StructuralSectionShape.CParallelFlange)
		{
            H = 300;
            B = 50;
            tf = 15;
            tw = 10;
            r = 15;
		}

        public ParametricSectionGeometry_CParallel(double _H, double _B, double _tf, double _tw, double _r)
			:base(StructuralSectionShape.CParallelFlange)
		{
            H = _H;
            B = _B;
            tf = _tf;
            tw = _tw;
            r = _r;
		}
		
		/// <summary>
		/// Writes the base data first, then the five dimensions in the order H, B, tf, tw, r.
		/// Reordering these lines changes the stream layout.
		/// </summary>
		public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
		{
			// Veroinformáció kiírása:
			base.WriteToStream(writer, FileVersion, prefix);

			writer.WriteDouble(H, prefix, "H");
			writer.WriteDouble(B, prefix, "B");
            writer.WriteDouble(tf, prefix, "tf");
            writer.WriteDouble(tw, prefix, "tw");
            writer.WriteDouble(r, prefix, "r");
		}
		
		/// <summary>
		/// The Index values follow the same order in which WriteToStream writes the values.
		/// </summary>
		protected override List<ParamNameOrderRec> GetParamNames()
		{
            List<ParamNameOrderRec> result = new List<ParamNameOrderRec>();
            result.Add(new ParamNameOrderRec { Index = 0, Name = "H" });
            result.Add(new ParamNameOrderRec { Index = 1, Name = "B" });
            result.Add(new ParamNameOrderRec { Index = 2, Name = "tf" });
            result.Add(new ParamNameOrderRec { Index = 3, Name = "tw" });
            result.Add(new ParamNameOrderRec { Index = 4, Name = "r" });

			return result;
		}

        /// <summary>
        /// Each Add call extends the outline from P to Q, so every step only has to move Q. With
        /// the sample dimensions (H 300, B 50, tf 15, tw 10, r 15), Ratio 1 and TopLeft at the
        /// origin, the first arc runs from (25,15) around centre (25,30) to (10,30). Mirroring
        /// about y 150 gives (10,270) with centre (25,270), and the second arc ends at (25,285),
        /// which is H minus tf.
        /// </summary>
        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            // The list is rebuilt on every call, so outlines from earlier calls never accumulate.
            List.Clear();

            float _tf = (float)(Ratio * tf);
            float _tw = (float)(Ratio * tw);
            float _H = (float)(Ratio * H);
            float _B = (float)(Ratio * B);
            float _r = (float)(Ratio * r);

            // Y of the mid-height line, which serves as the mirror for the lower flange.
            float horzlinePos = TopLeft.Y + 0.5f * _H;

            PointF P = new PointF(TopLeft.X, TopLeft.Y);
            PointF Q = new PointF(TopLeft.X + _B, TopLeft.Y);
            PointF O = new PointF();

            AddNextLine(ref P, ref Q, List);
            Q.Y += _tf;
            AddNextLine(ref P, ref Q, List);
            // Stops the underside of the top flange r short of the web face, so the fillet can
            // begin there.
            Q.X = TopLeft.X + _tw + _r;
            AddNextLine(ref P, ref Q, List);
            O.X = Q.X;
            O.Y = Q.Y + _r;
            Q = O;
            Q.X -= _r;
            AddNextArc(ref P, ref Q, O, List, true);

            // Reflecting the arc end and its centre across mid-height places the lower fillet
            // without recomputing it from H and tf.
            MirrorToHorizontalLine(ref Q, horzlinePos);
            MirrorToHorizontalLine(ref O, horzlinePos);

            AddNextLine(ref P, ref Q, List);
            Q.X += _r;
            // The arc ends r below the mirrored centre, on the underside of the bottom flange.
            Q.Y = O.Y + _r;
            AddNextArc(ref P, ref Q, O, List, true);
            Q.X = TopLeft.X + _B;
            AddNextLine(ref P, ref Q, List);
            Q.Y = TopLeft.Y + _H;
            AddNextLine(ref P, ref Q, List);

            Q.X = TopLeft.X;
            AddNextLine(ref P, ref Q, List);
            Q = TopLeft;
            AddNextLine(ref P, ref Q, List);
        }

		/// <summary>
		/// Draws nothing beyond the base drawing when H, B, tf or tw is zero. Returning early also
		/// keeps the ratio below from dividing by zero. A zero r is still drawn.
		/// </summary>
		public override void Draw(Graphics g, bool Enabled)
		{
			base.Draw(g, Enabled);
			
            // Paraméterek ellenõrzése => Ne rajzoljunk, ha nem 0-tól eltérõ számok.
            if (H == 0 || B == 0 || tf == 0 || tw == 0)
            {
                return;
            }

			float ratio = 1;
            // Scales by the larger of H and B. For example, with H 300, B 50 and h1 200, ratio is
            // about 0.667 and w1 becomes about 33.3, so the proportions are kept.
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
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y + h1 - (float)(ratio * tf)),
                ImageCP, "tf", SzovegFont, 1);
            // Dimensions along the right edge: the clear height between the flanges, with a tf
            // label below and above it, then the full H.
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1 - (float)(ratio * tf)), new PointF(TopLeft.X + w1, TopLeft.Y + (float)(ratio * tf)),
                ImageCP, "H-2*tf", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + (float)(ratio * tf)), new PointF(TopLeft.X + w1, TopLeft.Y),
                ImageCP, "tf", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y),
                ImageCP, "H", SzovegFont, 2);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y), new PointF(TopLeft.X + w1, TopLeft.Y),
                ImageCP, "B", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y + 0.5f * h1), new PointF(TopLeft.X + (float)(ratio * tw), TopLeft.Y + 0.5f * h1),
                ImageCP, "tw", SzovegFont, 1);
            // The radius label sits at the fillet centre, (tw + r, tf + r) scaled, which is the
            // same point CalcPoints uses as O for the first arc.
            DrawRadiusDimension(g,
                new PointF(TopLeft.X + (float)(ratio * tw) + (float)(ratio * r), TopLeft.Y + (float)(ratio * tf) + (float)(ratio * r)),
                (float)(ratio * r), "r", SzovegFont, DimOrient.edoNW, true);

			// Ha tiltott a módosító, akkor kereszt a kép belsejébe:
			if (!Enabled)
			{
				DrawDisabledSign(g);
			}
		}
    }
}
