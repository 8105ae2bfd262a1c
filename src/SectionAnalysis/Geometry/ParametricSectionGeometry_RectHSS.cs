/*
 * Describes a rectangular hollow section by height, width, wall thickness and two corner radii in
 * millimetres, writes them to a stream and draws it. Draw fits the section into the shared w1/h1
 * box and fills an outer rounded rectangle. It then paints a smaller white rounded rectangle
 * inside to leave the wall, and adds dimension and radius labels. The value order in WriteToStream
 * matches the indexes in GetParamNames.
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
    public class ParametricSectionGeometry_RectHSS : ParametricSectionGeometry
    {
        private double H;
        private double B;
        private double t;
        /// <summary>
        /// r1 is the inner corner radius (InnerFillet) and r2 the outer one (OuterFillet).
        /// </summary>
        private double r1;
        private double r2;
        public ParametricSectionGeometry_RectHSS(StructuralSectionGeneralH rectHss, StructuralSectionShape shape) : base(shape)
        {
            this.H = UnitUtils.ConvertFromInternalUnits(rectHss.Height, UnitTypeId.Millimeters);
            this.B = UnitUtils.ConvertFromInternalUnits(rectHss.Width, UnitTypeId.Millimeters);
            this.t = UnitUtils.ConvertFromInternalUnits(rectHss.WallDesignThickness, UnitTypeId.Millimeters);
            this.r1 = UnitUtils.ConvertFromInternalUnits(rectHss.InnerFillet, UnitTypeId.Millimeters);
            this.r2 = UnitUtils.ConvertFromInternalUnits(rectHss.OuterFillet, UnitTypeId.Millimeters);
        }

        public ParametricSectionGeometry_RectHSS() : base(StructuralSectionShape.RectangularHSS)
        {
            this.H = 300;
            this.B = 150;
            this.t = 10;
            this.r1 = 15;
            this.r2 = 25;
        }

        public ParametricSectionGeometry_RectHSS(double _H, double _B, double _t, double _r1, double _r2) : base(StructuralSectionShape.RectangularHSS)
        {
            this.H = _H;
            this.B = _B;
            this.t = _t;
            this.r1 = _r1;
            this.r2 = _r2;
        }

        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> Result = new List<ParamNameOrderRec>();
            Result.Add(new ParamNameOrderRec() { Index = 0, Name = "H" });
            Result.Add(new ParamNameOrderRec() { Index = 1, Name = "B" });
            Result.Add(new ParamNameOrderRec() { Index = 2, Name = "t" });
            Result.Add(new ParamNameOrderRec() { Index = 3, Name = "r1" });
            Result.Add(new ParamNameOrderRec() { Index = 4, Name = "r2" });
            return Result;
        }

        /// <summary>
        /// Base data is written first, then the five doubles in the same order as GetParamNames.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(H, prefix, "H");
            writer.WriteDouble(B, prefix, "B");
            writer.WriteDouble(t, prefix, "t");
            writer.WriteDouble(r1, prefix, "r1");
            writer.WriteDouble(r2, prefix, "r2");
        }

        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            // Only H and B are checked because only they divide in the Ratio computation; a zero t
            // or radius still draws.
            if (this.H == 0 || this.B == 0)
                return;
            float Ratio = 1.0f;
            // The larger of H and B is fitted to the box and the other side is scaled to match.
            // For example, the defaults with h1 = 150 give Ratio 0.5 and w1 = 75.
            if (this.H > this.B)
            {
                Ratio = (float)(this.h1 / this.H);
                this.w1 = Ratio * (float)this.B;
            }
            else
            {
                Ratio = (float)(this.w1 / this.B);
                this.h1 = Ratio * (float)this.H;
            }
            Pen RouterBorder = new Pen(this.KonturSzin, 1);
            SolidBrush RouterHatched = new SolidBrush(this.KitoltesSzin);
            PointF RouterTopLeft = this.CalculateCenteredTopLeft(this.w1, this.h1);
            RectangleF RouterRect = new RectangleF(RouterTopLeft, new SizeF(this.w1, this.h1));
            // Corner radii are truncated to whole pixels: at Ratio 0.5, r2 = 25 becomes 12.
            g.FillRoundedRectangle(RouterHatched, RouterRect, (int)(Ratio * r2));
            g.DrawRoundedRectangle(RouterBorder, RouterRect, (int)(Ratio * r2));
            // Shrinking by Ratio*t on every side gives the inner void. With Ratio 0.5 and t = 10,
            // a 75 by 150 box becomes 65 by 140.
            RouterRect.Inflate((float)(-Ratio * t), (float)(-Ratio * t));
            // The white fill covers the middle of the outer fill, so the section appears hollow.
            g.FillRoundedRectangle(new SolidBrush(Color.White), RouterRect, (int)(Ratio * r1));
            g.DrawRoundedRectangle(RouterBorder, RouterRect, (int)(Ratio * r1));
            this.DrawDimension(g, new PointF(RouterTopLeft.X + this.w1, RouterTopLeft.Y + this.h1), new PointF(RouterTopLeft.X + this.w1, RouterTopLeft.Y), this.ImageCP, "H", this.SzovegFont, 1);
            this.DrawDimension(g, new PointF(RouterTopLeft.X, RouterTopLeft.Y), new PointF(RouterTopLeft.X + this.w1, RouterTopLeft.Y), this.ImageCP, "B", this.SzovegFont, 1);
            this.DrawDimension(g, new PointF(RouterTopLeft.X, RouterTopLeft.Y + this.h1 * 0.5f), new PointF(RouterTopLeft.X + (float)(this.t * Ratio), RouterTopLeft.Y + this.h1 * 0.5f), this.ImageCP, "t", this.SzovegFont, 1);
            // Centre of the inner top-left corner arc, offset t + r1 from the outer corner in both
            // directions.
            PointF TopC1 = new PointF(RouterTopLeft.X + (float)(Ratio * t) + (float)(Ratio * r1), RouterTopLeft.Y + (float)(Ratio * t) + (float)(Ratio * r1));
            DrawRadiusDimension(g, TopC1, (float)(Ratio * r1), "r1", this.SzovegFont, DimOrient.edoNW, true);
            // TopC1 is updated in place against the vertical centre line RouterTopLeft.X + w1/2,
            // and the result anchors the r2 label on the top-right side.
            this.MirrorToVerticalLine(ref TopC1, RouterTopLeft.X + this.w1 * 0.5f);
            DrawRadiusDimension(g, TopC1, (float)(Ratio * r2), "r2", this.SzovegFont, DimOrient.edoNE, false);
            if (!Enabled)
                this.DrawDisabledSign(g);
        }
    }
}
