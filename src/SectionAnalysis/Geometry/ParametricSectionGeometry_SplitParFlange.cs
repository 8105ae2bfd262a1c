/*
 * Describes a T-shaped section in millimetres: one flange of width B and thickness tf, with a
 * centred web running down to the full height H and fillets of radius r where the two meet. Draw
 * fits the section into the shared w1/h1 box and has CalcPoints build the outline from straight
 * segments and arcs. It passes that outline to DrawPolygon, then adds linear and radius dimensions
 * with the same Ratio. The value order written by WriteToStream matches the indexes in
 * GetParamNames.
 */
using RevitApiDLL.SectionAnalysis.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;

namespace RevitApiDLL.SectionAnalysis.Geometry
{
    public class ParametricSectionGeometry_SplitParFlange : ParametricSectionGeometry
    {
        private double H;
        private double B;
        private double tf;
        private double tw;
        /// <summary>
        /// r is the fillet radius where the web meets the flange, read from WebFillet. Zero is
        /// allowed, and then the arcs are left out.
        /// </summary>
        private double r;

        public ParametricSectionGeometry_SplitParFlange(StructuralSectionISplitParallelFlange iSplitParallelFlange, StructuralSectionShape shape)
            : base(shape)
        {
            this.H = UnitUtils.ConvertFromInternalUnits(iSplitParallelFlange.Height, UnitTypeId.Millimeters);
            this.B = UnitUtils.ConvertFromInternalUnits(iSplitParallelFlange.Width, UnitTypeId.Millimeters);
            this.tf = UnitUtils.ConvertFromInternalUnits(iSplitParallelFlange.FlangeThickness, UnitTypeId.Millimeters);
            this.tw = UnitUtils.ConvertFromInternalUnits(iSplitParallelFlange.WebThickness, UnitTypeId.Millimeters);
            this.r = UnitUtils.ConvertFromInternalUnits(iSplitParallelFlange.WebFillet, UnitTypeId.Millimeters);
        }

        public ParametricSectionGeometry_SplitParFlange() : base(StructuralSectionShape.SplitISplitParallelFlange)
        {
            this.H = 300;
            this.B = 150;
            this.tf = 15;
            this.tw = 10;
            this.r = 15;
        }

        public ParametricSectionGeometry_SplitParFlange(double _H, double _B, double _tf, double _tw, double _r) : base(StructuralSectionShape.SplitISplitParallelFlange)
        {
            this.H = _H;
            this.B = _B;
            this.tf = _tf;
            this.tw = _tw;
            this.r = _r;
        }

        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> Result = new List<ParamNameOrderRec>();
            Result.Add(new ParamNameOrderRec() { Index = 0, Name = "H" });
            Result.Add(new ParamNameOrderRec() { Index = 1, Name = "B" });
            Result.Add(new ParamNameOrderRec() { Index = 2, Name = "tf" });
            Result.Add(new ParamNameOrderRec() { Index = 3, Name = "tw" });
            Result.Add(new ParamNameOrderRec() { Index = 4, Name = "r" });
            return Result;
        }

        /// <summary>
        /// Base data is written first, then the five doubles in GetParamNames order.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(H, prefix, "H");
            writer.WriteDouble(B, prefix, "B");
            writer.WriteDouble(tf, prefix, "tf");
            writer.WriteDouble(tw, prefix, "tw");
            writer.WriteDouble(r, prefix, "r");
        }
        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            // r is not checked: a zero fillet still gives a complete outline because CalcPoints
            // skips the arcs when r is 0.
            if (this.H == 0 || this.B == 0 || tf == 0 || tw == 0)
                return;

            float Ratio = 1.0f;
            // The larger of H and B is fitted to the box. In both branches the scaled flange width
            // equals w1, so the web axis is at RouterTopLeft.X + w1/2, which the tw and r labels
            // rely on.
            if (this.H > this.B)
            {
                Ratio = (float)(this.h1 / this.H);
                w1 = Ratio * (float)B;
            }
            else
            {
                Ratio = (float)(this.w1 / this.B);
                h1 = Ratio * (float)H;
            }
            Pen RouterBorder = new Pen(KonturSzin, 1);
            SolidBrush RouterHatched = new SolidBrush(KitoltesSzin);

            PointF RouterTopLeft = CalculateCenteredTopLeft(w1, h1);

            List<DrawLineGeomRec> Lines = new List<DrawLineGeomRec>();
            CalcPoints(RouterTopLeft, Ratio, ref Lines);
            DrawPolygon(g, Lines, RouterHatched, RouterBorder);

            DrawDimension(g, new PointF(RouterTopLeft.X + (float)(w1 * 0.6), RouterTopLeft.Y + (float)(Ratio * tf)), new PointF(RouterTopLeft.X + (float)(w1 * 0.6), RouterTopLeft.Y), ImageCP, "tf", SzovegFont, 1);
            DrawDimension(g, new PointF(RouterTopLeft.X + w1, RouterTopLeft.Y + h1), new PointF(RouterTopLeft.X + w1, RouterTopLeft.Y), ImageCP, "H", SzovegFont, 1);
            DrawDimension(g, new PointF(RouterTopLeft.X, RouterTopLeft.Y), new PointF(RouterTopLeft.X + w1, RouterTopLeft.Y), ImageCP, "B", SzovegFont, 1);
            DrawDimension( g, 
                new PointF(RouterTopLeft.X + (float)(w1 * 0.5) - (float)(Ratio * tw) * 0.5f, RouterTopLeft.Y + (float)(h1 * 0.5)),
                new PointF(RouterTopLeft.X + (float)(w1 * 0.5) + (float)(Ratio * tw) * 0.5f, RouterTopLeft.Y + (float)(h1 * 0.5)), ImageCP, "tw", SzovegFont, 1);
            // The radius label is anchored on the right-hand fillet's centre, the same point
            // CalcPoints uses: r beyond the web's right face, and tf + r below the top.
            DrawRadiusDimension(g,
                new PointF(RouterTopLeft.X + (float)(w1 * 0.5) + (float)(Ratio * tw) * 0.5f + (float)(Ratio * r), RouterTopLeft.Y + (float)(Ratio * tf) + (float)(Ratio * r)),
                (float)(Ratio * r), "r", SzovegFont, DimOrient.edoNW, true);
            if (!Enabled)
                DrawDisabledSign(g);
        }

        /// <summary>
        /// Walks the outline clockwise from the flange's top-left corner. It goes along the top,
        /// down the flange's right end, back to the web, down the web's right face, across its
        /// foot, up its left face and out to the flange's left end. Only P1 is moved, and each
        /// arc's Center is set before P1 reaches the arc's end point.
        /// </summary>
        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            List.Clear();
            float tf_ = (float)(Ratio * tf);
            float tw_ = (float)(Ratio * tw);
            float H_ = (float)(Ratio * H);
            float B_ = (float)(Ratio * B);
            float r_ = (float)(Ratio * r);

            PointF P0 = new PointF(TopLeft.X, TopLeft.Y);
            PointF P1 = new PointF(TopLeft.X + B_, TopLeft.Y);
            PointF Center = new PointF();
            AddNextLine(ref P0, ref P1, List);

            P1.Y = P1.Y + tf_;
            AddNextLine(ref P0, ref P1, List);

            // Ends r_ to the right of the web's right face (TopLeft.X + B_/2 + tw_/2), where the
            // fillet starts. With r = 0 this is the web face itself, so the next line runs
            // straight down.
            P1.X = P1.X - B_ * 0.5f + r_ + tw_ * 0.5f;
            AddNextLine(ref P0, ref P1, List);
            // The fillet centre is r_ right of the web face and r_ below the flange underside, and
            // the arc ends on the web face at that depth. With Ratio 1, B = 150, tw = 10, tf = 15,
            // r = 15 and top-left (X0, Y0), the arc runs from (X0+95, Y0+15) to (X0+80, Y0+30)
            // around (X0+95, Y0+30).
            if (r > 0)
            {
                Center.X = P1.X;
                P1.X = P1.X - r_;
                P1.Y = P1.Y + r_;
                Center.Y = P1.Y;
                AddNextArc(ref P0, ref P1, Center, List, true);
            }

            P1.Y = TopLeft.Y + H_;
            AddNextLine(ref P0, ref P1, List);

            P1.X = P1.X - tw_;
            AddNextLine(ref P0, ref P1, List);

            // Stops r_ below the flange underside, or at the underside itself when r is 0.
            P1.Y = TopLeft.Y + tf_ + r_;
            AddNextLine(ref P0, ref P1, List);
            // Mirror image of the first fillet: the centre is r_ left of the web's left face at
            // the same depth, and the arc ends on the flange underside. With the example above,
            // the centre is (X0+55, Y0+30) and the end is (X0+55, Y0+15).
            if (r > 0)
            {
                Center = P1;
                Center.X = Center.X - r_;
                P1 = Center;
                P1.Y = TopLeft.Y + tf_;
                AddNextArc(ref P0, ref P1, Center, List, true);
            }
            P1.X = TopLeft.X;
            AddNextLine(ref P0, ref P1, List);

            // Returning to TopLeft closes the outline at its starting corner.
            P1 = TopLeft;
            AddNextLine(ref P0, ref P1, List);
        }
    }
}
