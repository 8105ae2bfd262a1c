/*
 * Describes a welded I-section with separate top and bottom flanges, keeps its six dimensions in
 * millimetres, writes them to a binary stream and draws a scaled, dimensioned outline. Draw
 * chooses a scale from the shared w1/h1 drawing box. It then has CalcPoints build the closed
 * outline as line records and passes them to DrawPolygon, and the dimension labels use the same
 * Ratio. The order in which WriteToStream writes the values after the base data matches the
 * indexes in GetParamNames.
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
    public class ParametricSectionGeometry_IWelded : ParametricSectionGeometry
    {
        /// <summary>
        /// All six values are in millimetres. As the Revit constructor maps them, H is the overall
        /// depth, B1/tf1 and B2/tf2 are the top and bottom flange widths and thicknesses, and tw is
        /// the web thickness.
        /// </summary>
        private double H;
        private double B1;
        private double B2;
        private double tw;
        private double tf1;
        private double tf2;
        /// <summary>
        /// Revit properties are in internal units, so each one is converted to millimetres to match
        /// the other constructors and the values that are drawn and written.
        /// </summary>
        public ParametricSectionGeometry_IWelded(StructuralSectionIWelded iWelded, StructuralSectionShape shape)
            : base(shape)
        {
            this.H = UnitUtils.ConvertFromInternalUnits(iWelded.Height, UnitTypeId.Millimeters);
            this.B1 = UnitUtils.ConvertFromInternalUnits(iWelded.TopFlangeWidth, UnitTypeId.Millimeters);
            this.B2 = UnitUtils.ConvertFromInternalUnits(iWelded.BottomFlangeWidth, UnitTypeId.Millimeters);
            this.tw = UnitUtils.ConvertFromInternalUnits(iWelded.WebThickness, UnitTypeId.Millimeters);
            this.tf1 = UnitUtils.ConvertFromInternalUnits(iWelded.TopFlangeThickness, UnitTypeId.Millimeters);
            this.tf2 = UnitUtils.ConvertFromInternalUnits(iWelded.BottomFlangeThickness, UnitTypeId.Millimeters);
        }

        public ParametricSectionGeometry_IWelded() : base(StructuralSectionShape.IWelded)
        {
            this.H = 300;
            this.B1 = 100;
            this.B2 = 200;
            this.tw = 8;
            this.tf1 = 20;
            this.tf2 = 20;
        }

        public ParametricSectionGeometry_IWelded(double _H, double _B1, double _B2, double _tw, double _tf1, double _tf2) : base(StructuralSectionShape.IWelded)
        {
            this.H = _H;
            this.B1 = _B1;
            this.B2 = _B2;
            this.tw = _tw;
            this.tf1 = _tf1;
            this.tf2 = _tf2;
        }

        /// <summary>
        /// Base data is written first, then the six doubles in a fixed order. Reading the stream
        /// back depends on this order, which matches the indexes in GetParamNames.
        /// </summary>
        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(H, prefix, "H");
            writer.WriteDouble(B1, prefix, "B1");
            writer.WriteDouble(B2, prefix, "B2");
            writer.WriteDouble(tw, prefix, "tw");
            writer.WriteDouble(tf1, prefix, "tf1");
            writer.WriteDouble(tf2, prefix, "tf2");
        }

        protected override List<ParamNameOrderRec> GetParamNames()
        {
            List<ParamNameOrderRec> Result = new List<ParamNameOrderRec>();
            Result.Add(new ParamNameOrderRec() { Index = 0, Name = "H" });
            Result.Add(new ParamNameOrderRec() { Index = 1, Name = "B1" });
            Result.Add(new ParamNameOrderRec() { Index = 2, Name = "B2" });
            Result.Add(new ParamNameOrderRec() { Index = 3, Name = "tw" });
            Result.Add(new ParamNameOrderRec() { Index = 4, Name = "tf1" });
            Result.Add(new ParamNameOrderRec() { Index = 5, Name = "tf2" });
            return Result;
        }
        /// <summary>
        /// Builds the outline clockwise on screen (Y grows downward) as 12 straight segments,
        /// starting at the top flange's top-left corner. Only P1 is moved, each time relative to
        /// its previous value, so every step depends on the ones before it. The web and both
        /// flanges share the vertical axis TopLeft.X + B1_/2. With Ratio 1 and the defaults, the
        /// top flange spans X0..X0+100, the web X0+46..X0+54 and the bottom flange X0-50..X0+150.
        /// </summary>
        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            List.Clear();
            float tw_ = (float)(Ratio * tw);
            float tf1_ = (float)(Ratio * tf1);
            float tf2_ = (float)(Ratio * tf2);
            float H_ = (float)(Ratio * H);
            float B1_ = (float)(Ratio * B1);
            float B2_ = (float)(Ratio * B2);
            PointF P0 = new PointF(TopLeft.X, TopLeft.Y);
            PointF P1 = new PointF(P0.X + B1_, P0.Y);
            AddNextLine(ref P0, ref P1, List);

            P1.Y = P1.Y + tf1_;
            AddNextLine(ref P0, ref P1, List);

            // Steps back from the flange's right end to the web's right face, which is B1_/2 -
            // tw_/2 left of that end.
            P1.X = P1.X - B1_ * 0.5f + tw_ * 0.5f;
            AddNextLine(ref P0, ref P1, List);

            // This is an absolute Y: the top face of the bottom flange, H_ - tf2_ below the top.
            P1.Y = TopLeft.Y + H_ - tf2_;
            AddNextLine(ref P0, ref P1, List);

            P1.X = P1.X + B2_ * 0.5f - tw_ * 0.5f;
            AddNextLine(ref P0, ref P1, List);

            P1.Y = TopLeft.Y + H_;
            AddNextLine(ref P0, ref P1, List);

            // Crosses the full bottom flange width to its left end.
            P1.X = P1.X - B2_;
            AddNextLine(ref P0, ref P1, List);

            P1.Y = P1.Y - tf2_;
            AddNextLine(ref P0, ref P1, List);

            P1.X = P1.X + B2_ * 0.5f - tw_ * 0.5f;
            AddNextLine(ref P0, ref P1, List);

            P1.Y = TopLeft.Y + tf1_;
            AddNextLine(ref P0, ref P1, List);

            // The web's left face is B1_/2 - tw_/2 right of TopLeft.X, so this step lands on
            // TopLeft.X and the next one closes the outline at the starting corner.
            P1.X = P1.X - 0.5f * B1_ + 0.5f * tw_;
            AddNextLine(ref P0, ref P1, List);

            P1.Y = TopLeft.Y;
            AddNextLine(ref P0, ref P1, List);
        }
        /// <summary>
        /// base.Draw runs before the zero check, so a section with any zero dimension still gets
        /// the base drawing but no outline. The check also stops Ratio from dividing by a zero H or
        /// flange width.
        /// </summary>
        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);
            if (this.H == 0 || this.B1 == 0 || this.B2 == 0 || this.tf1 == 0 || this.tf2 == 0 || this.tw == 0)
                return;
            // The larger of the depth and the wider flange fills the box. A tall section fits H to
            // h1 and narrows w1 to the top flange; otherwise the wider flange fits w1 and h1
            // shrinks. With the defaults and h1 = 150, Ratio = 0.5 and w1 = 50. w1 and h1 are
            // fields, so the values set here persist after the call.
            float Ratio = 1.0f;
            if (this.H > Math.Max(this.B1, this.B2))
            {
                Ratio = (float)(this.h1 / this.H);
                this.w1 = Ratio * (float)this.B1;
            }
            else
            {
                Ratio = (float)(this.w1 / Math.Max(this.B1, this.B2));
                this.h1 = Ratio * (float)this.H;
            }
            Pen RouterBorder = new Pen(KonturSzin, 1);
            SolidBrush RouterHatched = new SolidBrush(KitoltesSzin);
            // The top-left corner comes from the scaled box, so CalcPoints and the dimensions
            // below work from the same origin and Ratio.
            PointF RouterTopLeft = CalculateCenteredTopLeft(w1, h1);
            List<DrawLineGeomRec> Lines = new List<DrawLineGeomRec>();
            CalcPoints(RouterTopLeft, Ratio, ref Lines);
            DrawPolygon(g, Lines, RouterHatched, RouterBorder);

            // w1 is widened to the wider flange, so the vertical dimensions sit at RouterTopLeft.X
            // + Ratio * max(B1, B2).
            this.w1 = Ratio * (float)Math.Max(this.B1, this.B2);
            // The vertical chain runs bottom-up: tf2, then the web height H-tf1-tf2, then tf1. The
            // overall H follows, with 2 as its last argument instead of 1.
            DrawDimension(g, 
                new PointF(RouterTopLeft.X + w1, RouterTopLeft.Y + (float)(Ratio * H)),
                new PointF(RouterTopLeft.X + w1, RouterTopLeft.Y + (float)(Ratio * (H - tf2))), ImageCP, "tf2", SzovegFont, 1);
            DrawDimension(g,
                new PointF(RouterTopLeft.X + w1, RouterTopLeft.Y + (float)(Ratio * (H - tf2))),
                new PointF(RouterTopLeft.X + w1, RouterTopLeft.Y + (float)(Ratio * tf1)), ImageCP, "H-tf1-tf2", SzovegFont, 1);
            DrawDimension(g,
                new PointF(RouterTopLeft.X + w1, RouterTopLeft.Y + (float)(Ratio * tf1)),
                new PointF(RouterTopLeft.X + w1, RouterTopLeft.Y), ImageCP, "tf1", SzovegFont, 1);
            DrawDimension(g,
                new PointF(RouterTopLeft.X + w1, RouterTopLeft.Y + h1),
                new PointF(RouterTopLeft.X + w1, RouterTopLeft.Y), ImageCP, "H", SzovegFont, 2);
            // The flange widths and tw are centred horizontally on ImageCP.X, and tw is placed at
            // mid-height.
            DrawDimension(g,
                new PointF(ImageCP.X - (float)(Ratio * B1) * 0.5f, RouterTopLeft.Y),
                new PointF(ImageCP.X + (float)(Ratio * B1) * 0.5f, RouterTopLeft.Y), ImageCP, "B1", SzovegFont, 1);
            DrawDimension(g,
                new PointF(ImageCP.X - (float)(Ratio * B2) * 0.5f, RouterTopLeft.Y + (float)(Ratio * H)),
                new PointF(ImageCP.X + (float)(Ratio * B2) * 0.5f, RouterTopLeft.Y + (float)(Ratio * H)), ImageCP, "B2", SzovegFont, 1);
            DrawDimension( g, 
                new PointF(ImageCP.X - (float)(Ratio * tw) * 0.5f, RouterTopLeft.Y + 0.5f * h1),
                new PointF(ImageCP.X + (float)(Ratio * tw) * 0.5f, RouterTopLeft.Y + 0.5f * h1), ImageCP, "tw", SzovegFont, 1);
            // The disabled sign is drawn last, on top of the finished outline and dimensions.
            if (!Enabled)
                base.DrawDisabledSign(g);
        }
    }
}
