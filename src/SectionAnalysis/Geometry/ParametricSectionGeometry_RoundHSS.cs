/*
 * Describes a circular hollow section by outside diameter and wall thickness in millimetres,
 * writes both to a stream and draws a dimensioned ring. Draw makes the shared w1/h1 box square and
 * fills the outer circle. It then paints a white inner circle inset by the scaled wall and labels
 * D and t.
 */
using RevitApiDLL.SectionAnalysis.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;

namespace RevitApiDLL.SectionAnalysis.Geometry
{
    public class ParametricSectionGeometry_RoundHSS : ParametricSectionGeometry
    {
        private double D;
        private double t;
        /// <summary>
        /// Both Revit properties are converted from internal units to millimetres, matching the
        /// other constructors.
        /// </summary>
        public ParametricSectionGeometry_RoundHSS(StructuralSectionRoundHSS roundHSS, StructuralSectionShape shape) : base(shape)
        {
            this.D = UnitUtils.ConvertFromInternalUnits(roundHSS.Diameter, UnitTypeId.Millimeters);
            this.t = UnitUtils.ConvertFromInternalUnits(roundHSS.WallDesignThickness, UnitTypeId.Millimeters);
        }

        public ParametricSectionGeometry_RoundHSS() : base(StructuralSectionShape.RoundHSS)
        {
            this.D = 300;
            this.t = 10;
        }

        public ParametricSectionGeometry_RoundHSS(double _D, double _t) : base(StructuralSectionShape.RoundHSS)
        {
            this.D = _D;
            this.t = _t;
        }

        /// <summary>
        /// Base data is written first, then D and t, in the GetParamNames order.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(D, prefix, "D");
            writer.WriteDouble(t, prefix, "t");
        }

        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> Result = new List<ParamNameOrderRec>();
            Result.Add(new ParamNameOrderRec() { Index = 0, Name = "D" });
            Result.Add(new ParamNameOrderRec() { Index = 1, Name = "t" });
            return Result;
        }
        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            // Ratio is set before the zero check but only used after it. The check prevents the
            // division by D from running with D = 0.
            float Ratio = 1.0f;
            if (this.D == 0 || this.t == 0)
                return;
            // The smaller side of the box wins and both sides are made equal, so the ellipses
            // below are circles. With w1 = 200 and h1 = 150, the box becomes 150 by 150 and Ratio
            // = 150/300 = 0.5.
            if (this.w1 < this.h1)
            {
                Ratio = (float)(this.w1 / this.D);
                this.h1 = this.w1;
            }
            else
            {
                Ratio = (float)(this.h1 / this.D);
                this.w1 = this.h1;
            }
            Pen RouterBorder = new Pen(KonturSzin, 1);
            SolidBrush RouterHatched = new SolidBrush(KitoltesSzin);
            PointF RouterTopLeft = CalculateCenteredTopLeft(w1, h1);
            g.FillEllipse(RouterHatched, new RectangleF(RouterTopLeft, new SizeF(w1, h1)));
            g.DrawEllipse(RouterBorder, new RectangleF(RouterTopLeft, new SizeF(w1, h1)));
            // The inner circle is inset by the scaled wall on each side, so its diameter is w1 -
            // 2*Ratio*t: 150 - 10 = 140 in the example above.
            g.FillEllipse(new SolidBrush(Color.White), new RectangleF(new PointF(RouterTopLeft.X + (float)(Ratio * t), RouterTopLeft.Y + (float)(Ratio * t)), new SizeF(w1 - 2 * (float)(Ratio * t), h1 - 2 * (float)(Ratio * t))));
            g.DrawEllipse(RouterBorder, new RectangleF(new PointF(RouterTopLeft.X + (float)(Ratio * t), RouterTopLeft.Y + (float)(Ratio * t)), new SizeF(w1 - 2 * (float)(Ratio * t), h1 - 2 * (float)(Ratio * t))));
            this.DrawDimension(g, new PointF(RouterTopLeft.X + w1, RouterTopLeft.Y + h1), new PointF(RouterTopLeft.X + w1, RouterTopLeft.Y), this.ImageCP, "D", this.SzovegFont, 1);
            // The wall label sits at the top of the ring at the horizontal centre, running from
            // the inner edge up to the outer edge.
            this.DrawDimension(g, new PointF(RouterTopLeft.X + 0.5f * w1, RouterTopLeft.Y + (float)(Ratio * t)), new PointF(RouterTopLeft.X + 0.5f * w1, RouterTopLeft.Y), this.ImageCP, "t", this.SzovegFont, 1);
            if (!Enabled)
                base.DrawDisabledSign(g);
        }
    }
}
