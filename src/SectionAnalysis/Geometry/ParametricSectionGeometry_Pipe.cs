/*
 * Draws a circular hollow section as a ring scaled to fit the annotation area, labels its outside
 * diameter and wall thickness, and writes both values after the shape code. D and t are in
 * millimetres when built from a Revit pipe standard; the other constructors take them as given.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionAnalysis.Utilities;

namespace RevitApiDLL.SectionAnalysis.Geometry
{
   /* Metric Circular Hot Finished (Pipe) AISCIndexName=Pipe*/
    public class ParametricSectionGeometry_Pipe:ParametricSectionGeometry
    {
        private double D;
        private double t;

        /// <summary>
        /// Revit stores lengths in internal units (feet); the diameter and wall thickness are
        /// converted to millimetres.
        /// </summary>
        public ParametricSectionGeometry_Pipe(StructuralSectionPipeStandard pipeStandard, StructuralSectionShape shape):base(shape)
        {
            D = UnitUtils.ConvertFromInternalUnits(pipeStandard.Diameter, UnitTypeId.Millimeters);
            t = UnitUtils.ConvertFromInternalUnits(pipeStandard.WallDesignThickness, UnitTypeId.Millimeters);
        }

        public ParametricSectionGeometry_Pipe() : base(StructuralSectionShape.Pipe)
        {
            D = 300;
            t = 10;
        }   
        
        public ParametricSectionGeometry_Pipe(double _D, double _t) : base(StructuralSectionShape.Pipe)
        {
            D = _D;
            t = _t;
        }

        /// <summary>
        /// Writes D, then t, the same order as their indexes in GetParamNames.
        /// </summary>
        public override void WriteToStream(System.IO.BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(D, prefix, nameof(D));
            writer.WriteDouble(t, prefix, nameof(t));
        }

        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> l = new List<ParamNameOrderRec>();
            l.Add(new ParamNameOrderRec { Index = 0, Name = nameof(D) });
            l.Add(new ParamNameOrderRec { Index = 1, Name = nameof(t) });
            return l;
        }

        /// <summary>
        /// The ring is a square fitted to the smaller side, and ratio is pixels per millimetre.
        /// Example: w1 = 235, h1 = 130, D = 300 gives ratio ≈ 0.433, both sides 130 px, and a 4.33
        /// px wall for t = 10.
        /// </summary>
        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            float ratio = 1f;
            // A zero D would divide by zero below; a zero t is skipped as well, so drawing stops
            // after the base step.
            if (D == 0 || t == 0) { return; }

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

            PointF drawTopLeft = CalculateCenteredTopLeft(w1, h1);

            Pen PEN = new Pen(KonturSzin);
            SolidBrush B = new SolidBrush(KitoltesSzin);

            g.FillEllipse(B, drawTopLeft.X, drawTopLeft.Y, w1, h1);
            g.DrawEllipse(PEN, drawTopLeft.X, drawTopLeft.Y, w1, h1);

            // The inner disc is painted white over the filled outer disc, leaving only the wall
            // shaded.
            g.FillEllipse(new SolidBrush(Color.White), drawTopLeft.X + (float)(ratio * t), drawTopLeft.Y + (float)(ratio * t), w1 - (float)(2 * (ratio * t)), h1 - (float)(2 * ratio * t));
            g.DrawEllipse(PEN, drawTopLeft.X + (float)(ratio * t), drawTopLeft.Y + (float)(ratio * t), w1 - (float)(2 * (ratio * t)), h1 - (float)(2 * ratio * t));

            // D runs up the right edge of the bounding square; t spans the wall at the top center,
            // from the inner edge to the outer edge.
            DrawDimension(g, new PointF(drawTopLeft.X + w1, drawTopLeft.Y + h1), new PointF(drawTopLeft.X + w1, drawTopLeft.Y), ImageCP, "D",this.SzovegFont, 1);
            DrawDimension(g, new PointF(drawTopLeft.X + 0.5f * w1, drawTopLeft.Y + (float)(ratio * t)), new PointF(drawTopLeft.X + 0.5f * w1, drawTopLeft.Y), ImageCP, "t",this.SzovegFont, 1);
        
            // Drawn last so the cross lies over the section.
            if (!Enabled) { DrawDisabledSign(g); }
        }
    }
}
