/*
 * Describes a solid round section by its diameter in millimetres, writes it to a binary stream and
 * draws it as a filled, outlined circle with one diameter dimension. No outline list is built.
 * Draw squares off the drawing box, and the graphics ellipse calls produce the circle inside it.
 */
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.DB;
using RevitApiDLL.SectionAnalysis.Utilities;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace RevitApiDLL.SectionAnalysis.Geometry
{
	public class ParametricSectionGeometry_Round : ParametricSectionGeometry
	{
		private double D;

        /// <summary>
        /// Converts the Revit diameter from internal units to millimetres and passes the caller's
        /// shape on to the base.
        /// </summary>
        public ParametricSectionGeometry_Round(StructuralSectionRound round, StructuralSectionShape shape)
            : base(shape)
		{
            D = UnitUtils.ConvertFromInternalUnits(round.Diameter, UnitTypeId.Millimeters);
		}

		public ParametricSectionGeometry_Round()
            : base(StructuralSectionShape.Round)
        {
            D = 300;
		}

        /// <summary>
        /// Stores the diameter as given, with no unit conversion.
        /// </summary>
        public ParametricSectionGeometry_Round(double _D)
			:base(StructuralSectionShape.Round)
        {
            D = _D;
		}
		
		/// <summary>
		/// Writes the base data first, followed by the diameter.
		/// </summary>
		public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
		{
			// Veroinformáció kiírása:
			base.WriteToStream(writer, FileVersion, prefix);

			writer.WriteDouble(D, prefix, "D");
		}
		
		protected override List<ParamNameOrderRec> GetParamNames()
		{
            List<ParamNameOrderRec> result = new List<ParamNameOrderRec>();
            result.Add(new ParamNameOrderRec { Index = 0, Name = "D" });

			return result;
		}

		public override void Draw(Graphics g, bool Enabled)
		{
			base.Draw(g, Enabled);
			
			// Paraméterek ellenõrzése => Ne rajzoljunk, ha nem 0-tól eltérõ számok.
            float ratio = 1;
			// A zero diameter leaves only the base drawing in place.
			if (D == 0)
			{
                return;
			}
			
            // Both sides are set to the smaller of w1 and h1. The ellipse drawn in that square box
            // is therefore a circle that fits in either direction.
            if (w1 < h1)
            {
                ratio = (float)(w1 / D);
                h1 = w1;
            }
            else
            {
                ratio = (float)(h1 / D);
                w1 = h1;
            }

            PointF TopLeft = CalculateCenteredTopLeft(w1, h1);
			Pen DrawPen = new Pen(KonturSzin, 1);
            SolidBrush DrawBrush = new SolidBrush(KitoltesSzin);

			// Körbõl indulunk:
			g.FillEllipse(DrawBrush, TopLeft.X, TopLeft.Y, w1, h1);
			g.DrawEllipse(DrawPen, TopLeft.X, TopLeft.Y, w1, h1);

			// Méretek:
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1),
                new PointF(TopLeft.X + w1, TopLeft.Y),
                ImageCP, "D", SzovegFont, 1);

			// Ha tiltott a módosító, akkor kereszt a kép belsejébe:
			if (!Enabled)
			{
				DrawDisabledSign(g);
			}
		}
	}
}
