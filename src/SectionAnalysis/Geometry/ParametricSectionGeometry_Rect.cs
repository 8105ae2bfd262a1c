/*
 * Draws a solid rectangular section scaled to the annotation area, labels its height and width,
 * and writes H, then B, after the shape code. Values are millimetres when built from a Revit
 * section; the other constructors take them as given.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionAnalysis.Utilities;

namespace RevitApiDLL.SectionAnalysis.Geometry
{
    public class ParametricSectionGeometry_Rect : ParametricSectionGeometry
    {
        private double H;
        private double B;

        /// <summary>
        /// Height and width are converted from Revit internal units to millimetres.
        /// </summary>
        public ParametricSectionGeometry_Rect(StructuralSectionRectangular rect, StructuralSectionShape shape) : base(shape)
        {
            H = UnitUtils.ConvertFromInternalUnits(rect.Height, UnitTypeId.Millimeters);
            B = UnitUtils.ConvertFromInternalUnits(rect.Width, UnitTypeId.Millimeters);
        }

        public ParametricSectionGeometry_Rect() : base(StructuralSectionShape.Rectangular)
        {
            H = 300;
            B = 50;
        }

        public ParametricSectionGeometry_Rect(double _H, double _B) : base(StructuralSectionShape.Rectangular)
        {
            H = _H;
            B = _B;
        }

        public override void WriteToStream(System.IO.BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(H, prefix, nameof(H));
            writer.WriteDouble(B, prefix, nameof(B));
        }

        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> l = new List<ParamNameOrderRec>();
            l.Add(new ParamNameOrderRec { Index = 0, Name = nameof(H) });
            l.Add(new ParamNameOrderRec { Index = 1, Name = nameof(B) });
            return l;
        }

        /// <summary>
        /// The longer side fills its available size, and the other side follows the same scale;
        /// equal sides take the width branch. Example: h1 = 130, H = 300, B = 50 gives vRatio ≈
        /// 0.433 and w1 ≈ 21.7.
        /// </summary>
        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            // Skipping zero sides avoids a division by zero and an empty rectangle.
            if (H == 0 || B == 0) { return; }

            float hRatio = 1f;
            float vRatio = 1f;
            
            if (H > B)
            {
                vRatio = (float)(h1 / H);
                w1 = vRatio * (float)B;
            }
            else
            {
                hRatio = (float)(w1 / B);
                h1 = hRatio * (float)H;
            }

            PointF drawTopLeft = CalculateCenteredTopLeft(w1, h1);

            Pen PEN = new Pen(KonturSzin);
            // Named B_Brush because B already names the width field.
            SolidBrush B_Brush = new SolidBrush(KitoltesSzin);
           
            g.FillRectangle(B_Brush, drawTopLeft.X, drawTopLeft.Y, w1, h1);
            g.DrawRectangle(PEN, drawTopLeft.X, drawTopLeft.Y, w1, h1);

            // h runs up the right edge; b runs left to right along the top edge, where
            // DrawDimension's normal starts as (0, 1).
            DrawDimension(g, new PointF(drawTopLeft.X + w1, drawTopLeft.Y + h1), new PointF(drawTopLeft.X + w1, drawTopLeft.Y), ImageCP, "h", this.SzovegFont, 1);
            DrawDimension(g, new PointF(drawTopLeft.X, drawTopLeft.Y), new PointF(drawTopLeft.X + w1, drawTopLeft.Y), ImageCP, "b", this.SzovegFont, 1);

            // Drawn last so the cross lies over the section.
            if (!Enabled) { DrawDisabledSign(g); }
        }
    }
}
