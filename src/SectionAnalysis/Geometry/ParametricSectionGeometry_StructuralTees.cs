/*
 * Builds, draws and saves the outline of a structural tee from six dimensions kept in millimetres:
 * a flange with sloped inner faces across the top and a web below it that narrows toward the
 * bottom. CalcCircleParams places the left-hand fillet circles and their tangent points in
 * unscaled coordinates, with the origin at the top-left corner and Y pointing down. CalcPoints
 * scales these points, mirrors them to trace the right half, and mirrors them back for the left
 * half. Draw sizes the section into the base-class area by overwriting w1 or h1, fills the
 * outline, and adds dimension and radius labels.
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
    /// <summary>
    /// Structural tees paraméteres szelvény geometria osztálya
    /// </summary>
    public class ParametricSectionGeometry_StructuralTees : ParametricSectionGeometry
    {
        /// <summary>
        /// Dimensions in millimetres: overall height, flange width, flange thickness at B/4 from
        /// the edge, web thickness at the top of the web, root fillet r1 and toe fillet r2 as they
        /// are used in the drawing.
        /// </summary>
        private double H; // mm
        private double B; // mm
        private double tf; // mm
        private double tw; // mm
        private double r1; // mm
        private double r2; // mm

        public ParametricSectionGeometry_StructuralTees(StructuralSectionStructuralTees structuralTees,
                                                        StructuralSectionShape shape) :
                                                                            base(shape)
        {
            // Values come from Revit in internal length units and are converted to millimetres
            // here.
            H = UnitUtils.ConvertFromInternalUnits(structuralTees.Height, UnitTypeId.Millimeters);
            B = UnitUtils.ConvertFromInternalUnits(structuralTees.Width, UnitTypeId.Millimeters);
            tf = UnitUtils.ConvertFromInternalUnits(structuralTees.FlangeThickness, UnitTypeId.Millimeters);
            tw = UnitUtils.ConvertFromInternalUnits(structuralTees.WebThickness, UnitTypeId.Millimeters);
            r1 = UnitUtils.ConvertFromInternalUnits(structuralTees.FlangeFillet, UnitTypeId.Millimeters);
            r2 = UnitUtils.ConvertFromInternalUnits(structuralTees.WebFillet, UnitTypeId.Millimeters);
        }

        public ParametricSectionGeometry_StructuralTees() : base(StructuralSectionShape.StructuralTees)
        {
            // Fallback sizes for a tee created without Revit data.
            H = 300;
            B = 150;
            tf = 15;
            tw = 15;
            r1 = 15;
            r2 = 10;
        }

        public ParametricSectionGeometry_StructuralTees(double _H, double _B, double _tf, double _tw, double _r1, double _r2) :
                                                                            base(StructuralSectionShape.StructuralTees)
        {
            H = _H;
            B = _B;
            tf = _tf;
            tw = _tw;
            r1 = _r1;
            r2 = _r2;
        }

        /// <summary>
        /// Szelvény geometria adatainak írása stream -re
        /// </summary>
        /// <param name="writer">Bináris író osztály példánya</param>
        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            // The base data is written first and the six values follow in the order H, B, tf, tw,
            // r1, r2; GetParamNames uses the same order.
            base.WriteToStream(writer, FileVersion, prefix);

            writer.WriteDouble(H, prefix, "H");
            writer.WriteDouble(B, prefix, "B");
            writer.WriteDouble(tf, prefix, "tf");
            writer.WriteDouble(tw, prefix, "tw");
            writer.WriteDouble(r1, prefix, "r1");
            writer.WriteDouble(r2, prefix, "r2");
        }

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
        /// Same construction as the split sloped-flange shape: A makes the sloped face tangent to
        /// the toe circle and tf deep at x = B/4, and O2 sits r1 left of the web face and
        /// r1/cos(Beta) below the face.
        /// </summary>
        private void CalcCircleParams(ref double A, ref double Beta, ref PointF O1, ref PointF M1, ref PointF O2, ref PointF M2)
        {
            Beta = 0.13909594148207133;

            double BB = B / 4;
            double tfl = tf;
            double rr2 = r2;
            A = tfl - rr2 / Math.Cos(Beta) - Math.Tan(Beta) * (BB - rr2);

            double rr1 = r1;
            double OM1 = 0;
            double OM2 = 0;
            double OM3 = 0;
            OM1 = rr2 / Math.Cos(Beta);
            OM2 = Math.Tan(Beta) * (2 * BB - rr1 - rr2 - 0.5 * tw);
            OM3 = rr1 / Math.Cos(Beta);

            // For B = 150, tw = 15 and r1 = 15 the root centre is at x = 75 − 15 − 7.5 = 52.5, and
            // adding r1 reaches the web face at 67.5.
            O1.X = (float)rr2;
            O1.Y = (float)A;
            O2.X = (float)(2 * BB - rr1 - tw * 0.5);
            O2.Y = (float)(A + OM1 + OM2 + OM3);

            M1.X = (float)(rr2 - Math.Sin(Beta) * rr2);
            M1.Y = (float)(A + Math.Cos(Beta) * rr2);

            M2.X = (float)(2 * BB - rr1 - tw * 0.5 + Math.Sin(Beta) * rr1);
            M2.Y = (float)(A + OM1 + OM2 + OM3 - Math.Cos(Beta) * rr1);

            Beta = 82.03;
        }

        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
            List.Clear();
            float A = 0;
            float fWebWidth = (float)(Ratio * tw);
            float fHeight = (float)(Ratio * H);
            float fFlangeWidth = (float)(Ratio * B);
            float fFlangeFillet = (float)(Ratio * r1);
            float fWebFillet = (float)(Ratio * r2);
            float fXc = TopLeft.X + fFlangeWidth * 0.5f;
            float fYc = TopLeft.Y + fHeight * 0.5f;

            double BetaRad = 0;
            double ATemp = 0;

            PointF O1, M1, O2, M2;
            O1 = new PointF();
            M1 = new PointF();
            O2 = new PointF();
            M2 = new PointF();

            // The computed points are in millimetres from the top-left corner, so they are scaled
            // and offset here; A is only scaled.
            CalcCircleParams(ref ATemp, ref BetaRad, ref O1, ref M1, ref O2, ref M2);

            M1.X = (M1.X * Ratio) + TopLeft.X;
            M1.Y = (M1.Y * Ratio) + TopLeft.Y;

            M2.X = (M2.X * Ratio) + TopLeft.X;
            M2.Y = (M2.Y * Ratio) + TopLeft.Y;

            O1.X = (O1.X * Ratio) + TopLeft.X;
            O1.Y = (O1.Y * Ratio) + TopLeft.Y;

            O2.X = (O2.X * Ratio) + TopLeft.X;
            O2.Y = (O2.Y * Ratio) + TopLeft.Y;

            A = (float)(ATemp * Ratio);

            PointF CurPoint = new PointF(TopLeft.X, TopLeft.Y);
            PointF NextPoint = new PointF(TopLeft.X + fFlangeWidth, TopLeft.Y);

            // Top edge, then down the right edge to depth A, where the toe fillet starts.
            AddNextLine(ref CurPoint, ref NextPoint, List);
            NextPoint.Y = NextPoint.Y + A;
            AddNextLine(ref CurPoint, ref NextPoint, List);

            // Reflect the left-half points across the centre line fXc to draw the right flange and
            // fillets.
            MirrorToVerticalLine(ref O1, fXc);
            MirrorToVerticalLine(ref O2, fXc);
            MirrorToVerticalLine(ref M1, fXc);
            MirrorToVerticalLine(ref M2, fXc);

            NextPoint = M1;
            PointF CenterPoint = O1;

            AddNextArc(ref CurPoint, ref NextPoint, CenterPoint, List, true/*right*/);

            NextPoint = M2;
            AddNextLine(ref CurPoint, ref NextPoint, List);

            // The root arc ends on the right web face, level with the root circle centre.
            NextPoint.X = TopLeft.X + fFlangeWidth * 0.5f + fWebWidth * 0.5f;
            NextPoint.Y = O2.Y;
            CenterPoint = O2;
            AddNextArc(ref CurPoint, ref NextPoint, CenterPoint, List, true/*right*/);

            // The web bottom is moved inward by half the drawn height times the tangent of this
            // angle in radians, so the web narrows toward its bottom; mirroring the bottom point
            // gives the same taper on the left side.
            double ToleranceAngleRad = 0.026179939;
            NextPoint.X = NextPoint.X - fHeight * 0.5f * (float)Math.Tan(ToleranceAngleRad);
            NextPoint.Y = TopLeft.Y + fHeight;
            AddNextLine(ref CurPoint, ref NextPoint, List);
            MirrorToVerticalLine(ref NextPoint, fXc);
            AddNextLine(ref CurPoint, ref NextPoint, List);

            // A second reflection brings the points back to the left half for the return path.
            MirrorToVerticalLine(ref O1, fXc);
            MirrorToVerticalLine(ref O2, fXc);
            MirrorToVerticalLine(ref M1, fXc);
            MirrorToVerticalLine(ref M2, fXc);

            // O2.X plus the scaled r1 is the left web face at the top of the web, so this line is
            // the tapered left web face.
            NextPoint = O2;
            NextPoint.X = NextPoint.X + fFlangeFillet;
            CenterPoint = O2;
            AddNextLine(ref CurPoint, ref NextPoint, List);
            NextPoint = M2;
            AddNextArc(ref CurPoint, ref NextPoint, CenterPoint, List, true/*right*/);
            NextPoint = M1;
            AddNextLine(ref CurPoint, ref NextPoint, List);

            // The last arc ends on the left edge at depth A, which is O1.Y.
            NextPoint = O1;
            NextPoint.X = TopLeft.X;
            CenterPoint = O1;
            AddNextArc(ref CurPoint, ref NextPoint, CenterPoint, List, true/*right*/);

            NextPoint = TopLeft;
            AddNextLine(ref CurPoint, ref NextPoint, List);
        }

        public override void Draw(Graphics g, bool Enabled)
        {
            base.Draw(g, Enabled);

            // A zero in H, B, tf or tw stops drawing; H and B are also divisors in the scale
            // factor below.
            if (H == 0 || B == 0 || tf == 0 || tw == 0)
                return;

            float fAspectRatio = 1;
            // The longer dimension fills its available extent and the other is scaled to match: H
            // = 300, B = 150 and h1 = 200 give ratio 0.667 and w1 = 100.
            if (H > B)
            {
                fAspectRatio = (float)(h1 / H);
                w1 = fAspectRatio * (float)B;
            }
            else
            {
                fAspectRatio = (float)(w1 / B);
                h1 = fAspectRatio * (float)H;
            }

            PointF NewTopLeft;
            NewTopLeft = CalculateCenteredTopLeft(w1, h1);

            Pen pen = new Pen(KonturSzin, 1);
            SolidBrush KitoltoEcset = new SolidBrush(KitoltesSzin);

            List<DrawLineGeomRec> points = new List<DrawLineGeomRec>();
            CalcPoints(NewTopLeft, fAspectRatio, ref points);

            DrawPolygon(g, points, KitoltoEcset, pen);

            // This tee passes the centre of the w × h area as the reference point to each
            // dimension.
            PointF CenterPt = new PointF((float)(this.w * 0.5), (float)(this.h * 0.5));

            // Dims
            DrawDimension(g, new PointF(NewTopLeft.X + 0.75f * w1, NewTopLeft.Y + (float)(fAspectRatio * tf)),
                             new PointF(NewTopLeft.X + 0.75f * w1, NewTopLeft.Y), CenterPt, "tf", SzovegFont, 1);
            // The tf dimension above is placed at 0.75·w1, where the flange is exactly tf thick; H
            // runs along the right edge and B along the top.
            DrawDimension(g, new PointF(NewTopLeft.X + w1, NewTopLeft.Y + h1),
                             new PointF(NewTopLeft.X + w1, NewTopLeft.Y), CenterPt, "H", SzovegFont, 1);
            DrawDimension(g, new PointF(NewTopLeft.X, NewTopLeft.Y),
                             new PointF(NewTopLeft.X + w1, NewTopLeft.Y), CenterPt, "B", SzovegFont, 1);
            // tw is measured across the web at mid-height, using the top web thickness rather than
            // the narrower tapered width.
            DrawDimension(g, new PointF(NewTopLeft.X + 0.5f * w1 - 0.5f * (float)(fAspectRatio * tw), NewTopLeft.Y + 0.5f * h1),
                             new PointF(NewTopLeft.X + 0.5f * w1 + 0.5f * (float)(fAspectRatio * tw), NewTopLeft.Y + 0.5f * h1),
                             CenterPt, "tw", SzovegFont, 1);

            // If each line or arc call adds one record, entry 10 is the left toe arc and entry 8
            // the left root arc, so O2 here is the r1 circle centre and O1 the r2 circle centre.
            PointF O1 = points[10].CP;
            PointF O2 = points[8].CP;
            // Radii are scaled by the drawing ratio so the labels fit the drawn arcs.
            DrawRadiusDimension(g, O2, (float)(fAspectRatio * r1), "r1", SzovegFont, DimOrient.edoNE, true);
            DrawRadiusDimension(g, O1, (float)(fAspectRatio * r2), "r2", SzovegFont, DimOrient.edoSW, true);

            // Disable if needed
            if (!Enabled)
                DrawDisabledSign(g);
        }
    }
}
