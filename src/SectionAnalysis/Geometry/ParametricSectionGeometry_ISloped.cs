using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Point = System.Drawing.Point;
namespace RevitApiDLL.SectionAnalysis.Geometry
{
    public class ParametricSectionGeometry_ISloped : ParametricSectionGeometry
    {
        private double H;
        private double B;
        private double tf;
        private double tw;
        /// <summary>
        /// Radius of the circle that CalcCircleParams places at the web root (DiffRowO); Draw
        /// labels that arc r1.
        /// </summary>
        private double r1;
        /// <summary>
        /// Radius of the circle at the flange tip, whose centre is r2 in from the side edge.
        /// </summary>
        private double r2;

        /// <summary>
        /// Every Revit length is converted from internal units to millimetres, so the geometry
        /// helpers and the stream work in millimetres.
        /// </summary>
        public ParametricSectionGeometry_ISloped(Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionISlopedFlange iSloped, Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape shape) : base(shape)
        {

            H = Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(iSloped.Height, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            B = Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(iSloped.Width, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            tf = Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(iSloped.FlangeThickness, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            tw = Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(iSloped.WebThickness, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            r1 = Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(iSloped.FlangeFillet, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            r2 = Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(iSloped.WebFillet, Autodesk.Revit.DB.UnitTypeId.Millimeters);
        }

        /// <summary>
        /// Preview sizes for when no Revit section is given; the shape passed to the base is fixed
        /// to ISlopedFlange.
        /// </summary>
        public ParametricSectionGeometry_ISloped() : base(Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.ISlopedFlange)
        {
            H = 300;
            B = 150;
            tf = 25;
            tw = 10;
            r1 = 15;
            r2 = 15;
        }

        /// <summary>
        /// Arguments follow the GetParamNames index order and are stored without any checks.
        /// </summary>
        public ParametricSectionGeometry_ISloped(double _H, double _B, double _tf, double _tw, double _r1, double _r2) : base(Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape.ISlopedFlange)
        {
            H = _H;
            B = _B;
            tf = _tf;
            tw = _tw;
            r1 = _r1;
            r2 = _r2;
        }

        protected override List<Utilities.ParamNameOrderRec> GetParamNames()
        {
            List<Utilities.ParamNameOrderRec> list = new List<Utilities.ParamNameOrderRec>();
            list.Add(new Utilities.ParamNameOrderRec { Index = 0, Name = "H" });
            list.Add(new Utilities.ParamNameOrderRec { Index = 1, Name = "B" });
            list.Add(new Utilities.ParamNameOrderRec { Index = 2, Name = "tf" });
            list.Add(new Utilities.ParamNameOrderRec { Index = 3, Name = "tw" });
            list.Add(new Utilities.ParamNameOrderRec { Index = 4, Name = "r1" });
            list.Add(new Utilities.ParamNameOrderRec { Index = 5, Name = "r2" });

            return list;
        }


        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            // The base data goes first and the six values follow in index order; reordering these
            // calls changes the stream layout.
            base.WriteToStream(writer, FileVersion, prefix);
            writer.WriteDouble(H, prefix, "H");
            writer.WriteDouble(B, prefix, "B");
            writer.WriteDouble(tf, prefix, "tf");
            writer.WriteDouble(tw, prefix, "tw");
            writer.WriteDouble(r1, prefix, "r1");
            writer.WriteDouble(r2, prefix, "r2");
        }

        /// <summary>
        /// Returns the upper-left quarter geometry through ref parameters, with x measured from the
        /// left edge and y measured down from the top. A is the depth of the flange tip, and O1 at
        /// (r2, A) is the tip fillet centre. M1 is where that circle touches the sloped inner
        /// flange face, O2 is the web-root fillet centre, and M2 is where the root circle touches
        /// the same face. l is a quarter of B, so 2*l is half the width.
        /// </summary>
        private void CalcCircleParams(ref double A, ref double Beta, ref PointF O1, ref PointF M1, ref PointF O2, ref PointF M2)
        {
            Beta = 0.13909594148207133;
            double l = B / 4;

            // A is chosen so that the sloped face reaches depth tf at x = l. That face lies
            // r2/cos(Beta) below O1 and drops tan(Beta) per unit of x.
            A = tf - r2 / Math.Cos(Beta) - Math.Tan(Beta) * (l - r2);
            double DiffRowO = r1;

            double DiffRowE = 0;
            double DiffRowF = 0;
            double DiffRowG = 0;

            // E, F and G add up the depth of O2. E is the drop from O1 to the face, F runs along
            // the face from x = r2 to O2's x, and G is a further r1/cos(Beta) down to the root
            // centre.
            DiffRowE = (r2 / Math.Cos(Beta));
            DiffRowF = Math.Tan(Beta) * (2 * l - DiffRowO - r2 - 0.5 * tw);
            DiffRowG = (DiffRowO / Math.Cos(Beta));

            O1.X = (float)(r2);
            O1.Y = (float)(A);
            // O2 lies r1 left of the web face. With the defaults (B 150, tw 10, r1 15) this gives
            // O2.X = 75 - 15 - 5 = 55, and the web face is at 70.
            O2.X = (float)(2 * l - DiffRowO - tw * 0.5);
            O2.Y = (float)(A + DiffRowE + DiffRowF + DiffRowG);
            // M1 is r2 from O1 along (-sin, cos), and M2 is r1 from O2 along (sin, -cos). Both
            // therefore lie on the normal of the sloped face, so the straight segment between them
            // touches each circle.
            M1.X = (float)(r2 - Math.Sin(Beta) * r2);
            M1.Y = (float)(A + Math.Cos(Beta) * r2);
            M2.X = (float)(2 * l - DiffRowO - tw * 0.5 + Math.Sin(Beta) * DiffRowO);
            M2.Y = (float)(A + DiffRowE + DiffRowF + DiffRowG - Math.Cos(Beta) * DiffRowO);
            Beta = 82.03;
        }
        /// <summary>
        /// Traces a closed chain from the top-left corner. It goes across the top, down the right
        /// side, through the upper-right fillets, down the web's right face, through the
        /// lower-right fillets, and across the bottom. The left side follows in the same way, back
        /// to TopLeft. The circle points are mirrored in place between quarters, so each group of
        /// mirror calls depends on the groups before it.
        /// </summary>
        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<Utilities.DrawLineGeomRec> List)
        {
            List.Clear();
            float RefTw = (float)(Ratio * tw);

            float RefH = (float)(Ratio * H);
            float RefB = (float)(Ratio * B);
            float RefR1 = (float)(Ratio * r1);
            float RefR2 = (float)(Ratio * r2);

            // These centre lines are the mirror axes for all quarter changes.
            float RefCenterX = TopLeft.X + RefB * (float)(0.5);
            float RefCenterY = TopLeft.Y + RefH * (float)(0.5);


            double BetaAngle = 0;
            double TangentLength = 0;
            PointF O1 = new PointF();
            PointF M1 = new PointF(); ;
            PointF O2 = new PointF();
            PointF M2 = new PointF();
            // The third and fourth arguments are passed as M1, then O1, so local M1 receives the
            // tip fillet centre and local O1 receives its tangent point. O2 and M2 keep the
            // helper's meaning. TangentLength receives A.
            CalcCircleParams(ref TangentLength, ref BetaAngle, ref M1, ref O1, ref O2, ref M2);

            // The helper's millimetre points are scaled by Ratio and shifted by TopLeft, the same
            // transform applied to the sizes above.
            float OX1 = (float)(O1.X * Ratio) + TopLeft.X;
            float OY1 = (float)(O1.Y * Ratio) + TopLeft.Y;
            float MX1 = (float)(M1.X * Ratio) + TopLeft.X;
            float MY1 = (float)(M1.Y * Ratio) + TopLeft.Y;

            float OX2 = (float)(O2.X * Ratio);
            float OY2 = (float)(O2.Y * Ratio);
            float MX2 = (float)(M2.X * Ratio);
            float MY2 = (float)(M2.Y * Ratio);

            OX2 += TopLeft.X;
            OY2 += TopLeft.Y;
            MX2 += TopLeft.X;
            MY2 += TopLeft.Y;

            O1.X = OX1;
            O1.Y = OY1;
            M1.X = MX1;
            M1.Y = MY1;

            O2.X = OX2;
            O2.Y = OY2;
            M2.X = MX2;
            M2.Y = MY2;
            // RefDX is the scaled tip depth A, the straight run down each side edge before the tip
            // fillet starts.
            float RefDX = (float)(TangentLength * Ratio);
            PointF RefP1 = new PointF(TopLeft.X, TopLeft.Y);
            PointF RefP2 = new PointF(TopLeft.X + RefB, TopLeft.Y);
            PointF RefP3 = new PointF(0, 0);
            AddNextLine(ref RefP1, ref RefP2, List);
            RefP2.Y += RefDX;
            AddNextLine(ref RefP1, ref RefP2, List);
            //r1
            MirrorToVerticalLine(ref M1, RefCenterX);
            MirrorToVerticalLine(ref O1, RefCenterX);
            MirrorToVerticalLine(ref M2, RefCenterX);
            MirrorToVerticalLine(ref O2, RefCenterX);

            // Arc from the side edge at depth A around the tip circle (centre in M1) to its
            // tangent point, then the straight sloped face to the root circle's tangent point M2.
            RefP2 = O1;
            RefP3 = M1;
            AddNextArc(ref RefP1, ref RefP2, RefP3, List, true);
            RefP2 = M2;
            AddNextLine(ref RefP1, ref RefP2, List);

            //r2                
            RefP2.X = TopLeft.X + RefB * (float)(0.5) + RefTw * (float)(0.5);
            RefP2.Y = O2.Y;
            RefP3 = O2;
            AddNextArc(ref RefP1, ref RefP2, RefP3, List, true);
            // Reflects the circle points and the current position into the lower-right quarter;
            // the next line runs down the web face to the mirrored position.
            MirrorToHorizontalLine(ref O1, RefCenterY);
            MirrorToHorizontalLine(ref O2, RefCenterY);
            MirrorToHorizontalLine(ref M1, RefCenterY);
            MirrorToHorizontalLine(ref M2, RefCenterY);
            MirrorToHorizontalLine(ref RefP2, RefCenterY);
            AddNextLine(ref RefP1, ref RefP2, List);
            RefP2 = M2;
            RefP3 = O2;
            AddNextArc(ref RefP1, ref RefP2, RefP3, List, true);
            RefP2 = O1;
            AddNextLine(ref RefP1, ref RefP2, List);
            // The tip arc ends on the right edge RefDX above the bottom, and a short line then
            // reaches the bottom-right corner.
            RefP2.X = TopLeft.X + RefB;
            RefP2.Y = TopLeft.Y + RefH - RefDX;
            RefP3 = M1;
            AddNextArc(ref RefP1, ref RefP2, RefP3, List, true);

            RefP2.Y = TopLeft.Y + RefH;
            AddNextLine(ref RefP1, ref RefP2, List);
            // Mirroring the bottom-right corner gives the bottom-left corner, so the next line is
            // the bottom edge.
            MirrorToVerticalLine(ref RefP2, RefCenterX);
            AddNextLine(ref RefP1, ref RefP2, List);
            //mirror
            //r1
            MirrorToVerticalLine(ref M1, RefCenterX);
            MirrorToVerticalLine(ref O1, RefCenterX);
            MirrorToVerticalLine(ref M2, RefCenterX);
            MirrorToVerticalLine(ref O2, RefCenterX);

            AddNextLine(ref RefP1, ref RefP2, List);
            RefP2.Y = TopLeft.Y + RefH - RefDX;
            AddNextLine(ref RefP1, ref RefP2, List);

            RefP2 = O1;
            RefP3 = M1;
            AddNextArc(ref RefP1, ref RefP2, RefP3, List, true);
            RefP2 = M2;
            AddNextLine(ref RefP1, ref RefP2, List);

            //r2
            RefP2.X = TopLeft.X + RefB * (float)(0.5) - RefTw * (float)(0.5);
            RefP2.Y = O2.Y;
            RefP3 = O2;
            AddNextArc(ref RefP1, ref RefP2, RefP3, List, true);
            // Reflects the points back to the upper-left quarter, where the helper first computed
            // them, for the climb up the left web face.
            MirrorToHorizontalLine(ref O1, RefCenterY);
            MirrorToHorizontalLine(ref O2, RefCenterY);
            MirrorToHorizontalLine(ref M1, RefCenterY);
            MirrorToHorizontalLine(ref M2, RefCenterY);
            MirrorToHorizontalLine(ref RefP2, RefCenterY);
            AddNextLine(ref RefP1, ref RefP2, List);
            RefP2 = M2;
            RefP3 = O2;
            AddNextArc(ref RefP1, ref RefP2, RefP3, List, true);
            RefP2 = O1;
            AddNextLine(ref RefP1, ref RefP2, List);
            // The last tip arc ends on the left edge at its centre's depth A, and a final line up
            // to TopLeft closes the chain.
            RefP2.X = TopLeft.X;
            RefP2.Y = M1.Y;
            RefP3 = M1;
            AddNextArc(ref RefP1, ref RefP2, RefP3, List, true);
            RefP2 = TopLeft;
            AddNextLine(ref RefP1, ref RefP2, List);


        }
        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);

            // After the base drawing, a zero main size ends the method without the disabled sign;
            // the fillet radii are not tested.
            if (H == 0 || B == 0 || tf == 0 || tw == 0)//empty section 
            {
                return;
            }

            // The larger of H and B fixes the scale, and the other drawn size is recomputed to
            // keep the H:B proportion. With the defaults (H 300, B 150), the H branch runs and w1
            // becomes half of h1.
            float Ratio = 1;
            if (H > B)
            {
                Ratio = (float)((h1 / H));
                w1 = Ratio * (float)(B);
            }
            else
            {
                Ratio = (float)((w1 / B));
                h1 = Ratio * (float)(H);
            }
            PointF TopLeft = CalculateCenteredTopLeft(w1, h1);//rajzolandó alak baloldali felső sarka

            Pen pen = new Pen(KonturSzin, 1);
            SolidBrush kitoltes = new SolidBrush(KitoltesSzin);
            List< RevitApiDLL.SectionAnalysis.Utilities.DrawLineGeomRec> LineGeom = new List<RevitApiDLL.SectionAnalysis.Utilities.DrawLineGeomRec>();
            CalcPoints(TopLeft, Ratio, ref LineGeom);
            DrawPolygon(g, LineGeom, kitoltes, pen);

            
            PointF RefImageCP = ImageCP;
            // tf is measured at three quarters of the width, the mirror of x = l, where
            // CalcCircleParams makes the sloped face reach depth tf.
            DrawDimension(g, new PointF(TopLeft.X + 3 * w1 / 4, TopLeft.Y + (float)(Ratio * tf)), new PointF(TopLeft.X + 3 * w1 / 4, TopLeft.Y), RefImageCP, "tf", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), RefImageCP, "H", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y), new PointF(TopLeft.X + w1, TopLeft.Y), RefImageCP, "B", SzovegFont, 1);

            // The tw mark runs across the web at mid-height and is centred on the vertical axis.
            DrawDimension(g, new PointF(TopLeft.X + 0.5f * w1 - 0.5f * (float)(Ratio * tw), TopLeft.Y + 0.5f * h1), new PointF(TopLeft.X + 0.5f * w1 + 0.5f * (float)(Ratio * tw), TopLeft.Y + 0.5f * h1), RefImageCP, "tw", SzovegFont, 1);

            PointF emp1 = new PointF();
            PointF emp2 = new PointF();
            // Indices 17 and 19 are the eighteenth and twentieth segment calls in CalcPoints: the
            // upper-left web-root arc and the upper-left flange-tip arc. Adding or removing any
            // segment call before them moves these anchors onto other segments.
            emp1 = LineGeom[17].CP;
            emp2 = LineGeom[19].CP;


            // Each label's radius matches its arc: index 19 is the tip circle of radius r2, and
            // index 17 is the root circle of radius r1.
            DrawRadiusDimension(g, emp2, (float)(Ratio * r2), "r2", SzovegFont, DimOrient.edoSW, false);
            DrawRadiusDimension(g, emp1, (float)(Ratio * r1), "r1", SzovegFont, DimOrient.edoNE, true);


            if (!Enabled)
                DrawDisabledSign(g);
        }
    }
}
