/*
 * Base for drawing a structural cross-section preview with GDI+ and for writing its shape code to
 * a binary stream. Draw clears the surface, reserves annotation margins, and stores the usable
 * size (w1, h1) and its center ImageCP. A derived Draw then fits its outline into that area with
 * CalculateCenteredTopLeft and labels it through DrawDimension or DrawRadiusDimension. Segment
 * outlines are chained with AddNextLine and AddNextArc, then filled by DrawPolygon.
 * DrawDisabledSign reads w and h, so it relies on the last Draw having set them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionAnalysis.Utilities;

namespace RevitApiDLL.SectionAnalysis.Geometry
{
    /// <summary>
    /// The base constructor calls GetParamNames, so an override runs before the subclass
    /// constructor body and must not read fields that body sets.
    /// </summary>
    public abstract class ParametricSectionGeometry
    {
        public StructuralSectionShape Type;
        /// <summary>
        /// Pixel margins kept free for dimensions and text: left plus right take 65 px from the
        /// width, and top plus bottom take 70 px from the height.
        /// </summary>
        protected const float AnnotationMarginRight = 50f;
        protected const float AnnotationMarginTop = 40f;
        protected const float AnnotationMarginLeft = 15f;
        protected const float AnnotationMarginBottom = 30f;
        /// <summary>
        /// Full surface size, set by each Draw call and read later by DrawDisabledSign and
        /// CalculateCenteredTopLeft.
        /// </summary>
        protected float w;
        protected float h;
        /// <summary>
        /// Usable width inside the margins; derived Draw methods overwrite w1 and h1 with the
        /// fitted drawing size.
        /// </summary>
        protected float w1;
        protected float h1;
        /// <summary>
        /// Set by Draw only when the usable area is positive; DrawDimension measures from it to
        /// choose its side.
        /// </summary>
        protected PointF ImageCP;

        protected readonly FontFamily ff;
        protected readonly Font SzovegFont;
        protected abstract List<ParamNameOrderRec> GetParamNames();
        public List<ParamNameOrderRec> ParamNamesOrdered;
        protected enum DimOrient
        {
            edoN,
            edoNE,
            edoE,
            edoSE,
            edoS,
            edoSW,
            edoW,
            edoNW,
        }

        protected Color KitoltesSzin = Color.FromArgb(255, 220, 225, 230);  // Fém Szürke
        protected Color KonturSzin = Color.FromArgb(255, 45, 45, 48);      // Acél Sötétszürke
        protected Color Kottaszin = Color.FromArgb(255, 25, 25, 25);
        /// <summary>
        /// Consolas is tried first; the FontFamily constructor throws when the family is missing,
        /// and the catch falls back to generic sans-serif. The text size is 14 pixels.
        /// </summary>
        protected ParametricSectionGeometry(StructuralSectionShape _Type)
        {
            Type = _Type;
            ParamNamesOrdered = GetParamNames();
            try
            {
                ff = new FontFamily("Consolas");
            }
            catch
            {
                ff = FontFamily.GenericSansSerif;
            }
            SzovegFont = new Font(ff, 14.0f, FontStyle.Regular, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Derived overrides call this first and then append their own values, so the order of the
        /// writes is the stream layout.
        /// </summary>
        public virtual void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            writer.WriteInt((int)Type, prefix, nameof(Type));
        }


        protected double RadianToDegree(double angle)
        {
            return angle * (180.0 / Math.PI);
        }
        /// <summary>
        /// Stores a straight segment and moves FirstPoint to its end, so consecutive calls chain
        /// into one continuous outline.
        /// </summary>
        protected void AddNextLine(ref PointF FirstPoint, ref PointF LastPoint, List<DrawLineGeomRec> List)
        {
            DrawLineGeomRec DLR = new DrawLineGeomRec(FirstPoint, LastPoint);
            List.Add(DLR);
            FirstPoint = LastPoint;
        }
        /// <summary>
        /// Stores an arc as a start angle and a signed sweep, both in degrees; Smaller picks the
        /// short way round. Example: first point right of the center (0°), last point below it
        /// (90°, since screen Y grows downward): the sweep is 90, or 90 − 360 = −270 without
        /// Smaller.
        /// </summary>
        protected void AddNextArc(ref PointF FirstPoint, ref PointF LastPoint, PointF CenterPoint, List<DrawLineGeomRec> List, bool Smaller = true)
        {
            double FirstAngle = Math.Atan2((double)(FirstPoint.Y - CenterPoint.Y), (double)(FirstPoint.X - CenterPoint.X));
            // Atan2 returns −π..π; adding a full turn to negative angles keeps both angles in
            // 0..360 degrees.
            if (FirstAngle < 0) { FirstAngle += (2 * Math.PI); }

            double LastAngle = Math.Atan2((double)(LastPoint.Y - CenterPoint.Y), (double)(LastPoint.X - CenterPoint.X));
            if (LastAngle < 0) { LastAngle += (2 * Math.PI); }

            FirstAngle = RadianToDegree(FirstAngle);
            LastAngle = RadianToDegree(LastAngle);
            // An end exactly on the positive X axis counts as 360, so an arc from 270° ending
            // there sweeps 90 instead of −270.
            if (LastAngle == 0) { LastAngle = 360; }
            // Adding a turn when the end angle is smaller keeps the raw sweep positive, e.g. 300°
            // to 30° becomes 390 − 300 = 90.
            if (LastAngle < FirstAngle) { LastAngle = 360 + LastAngle; }
            LastAngle -= FirstAngle;         // Ez az ívhossz
            if (Smaller)
            {
                if (LastAngle > 180) { LastAngle = LastAngle - 360; }
            }
            else
            {
                if (LastAngle < 180) { LastAngle = LastAngle - 360; }
            }
            DrawLineGeomRec DLR = new DrawLineGeomRec(FirstPoint, LastPoint, CenterPoint, FirstAngle, LastAngle);
            List.Add(DLR);
            FirstPoint = LastPoint;
        }
        /// <summary>
        /// Reflects P across the vertical line at X, e.g. X = 100 moves P.X = 80 to 120; Y is
        /// unchanged.
        /// </summary>
        protected void MirrorToVerticalLine(ref PointF P, float X)
        {
            P.X = 2 * X - P.X;
        }
        protected void MirrorToHorizontalLine(ref PointF P, float Y)
        {
            P.Y = 2 * Y - P.Y;
        }
        protected virtual void CalcPoints(PointF TopLeft, float Ratio, ref List<DrawLineGeomRec> List)
        {
        }
        /// <summary>
        /// Draws a linear dimension offset 20 × Row px from SP–EP, with a tick and a slash at each
        /// end and Text running along the line. The transform is reset at the end, so any transform
        /// set before the call is lost.
        /// </summary>
        protected void DrawDimension(Graphics g, PointF SP, PointF EP, PointF ImageCP, string Text, Font F, int Row = 1)
        {
            Pen PEN = new Pen(Kottaszin, 1);

            Vector3 SPVec = new Vector3();
            SPVec.Create(SP.X, SP.Y, 0);

            Vector3 EPVec = new Vector3();
            EPVec.Create(EP.X, EP.Y, 0);

            Vector3 DimAlignVec = EPVec.Subtract(SPVec);
            double DimLength = DimAlignVec.Length();

            DimAlignVec.Normalize();
            Vector3 TextAlignVec = DimAlignVec.Clone();

            Vector3 ImageCPVec = new Vector3();
            ImageCPVec.Create(ImageCP.X, ImageCP.Y, 0);

            Vector3 C2DVec = SPVec.Subtract(ImageCPVec);
            C2DVec.Normalize();


            // Turning the unit direction by 90 degrees gives the normal: direction (0, −1) becomes
            // (1, 0).
            Vector3 NormVecToDim = DimAlignVec.Clone();
            double Swap = NormVecToDim.x;
            NormVecToDim.x = -NormVecToDim.y;
            NormVecToDim.y = Swap;
            // The sign of ScalarX between the center-to-start direction and the normal picks the
            // offset side; when it is negative, the normal is negated and Reverse records this.
            double ScalarProduct = C2DVec.ScalarX(NormVecToDim);
            bool Reverse = false;
            if (Math.Sign(ScalarProduct) == -1)
            {
                NormVecToDim.Negate();
                Reverse = true;
            }
            SPVec = SPVec.Add(NormVecToDim.Multiply(20 * Row));
            EPVec = EPVec.Add(NormVecToDim.Multiply(20 * Row));

            Vector3 V1 = SPVec.Add(TextAlignVec.Multiply(0 - 2.5));
            Vector3 V2 = EPVec.Add(TextAlignVec.Multiply(0 + 2.5));
            g.DrawLine(PEN, (float)V1.x, (float)V1.y, (float)V2.x, (float)V2.y);

            V1 = SPVec.Add(NormVecToDim.Multiply(0 + 2.5));
            V2 = SPVec.Add(NormVecToDim.Multiply(0 - 2.5));
            Vector3 V3 = EPVec.Add(NormVecToDim.Multiply(0 + 2.5));
            Vector3 V4 = EPVec.Add(NormVecToDim.Multiply(0 - 2.5));
            Vector3 SPVecMerolegesVonal = V3.Clone();
            g.DrawLine(PEN, (float)V1.x, (float)V1.y, (float)V2.x, (float)V2.y);
            g.DrawLine(PEN, (float)V3.x, (float)V3.y, (float)V4.x, (float)V4.y);

            // Shifting the tick ends along the line turns them into slashes; the signs swap with
            // Reverse so the slant survives the flipped normal.
            V1 = V1.Add(TextAlignVec.Multiply((Reverse ? 0.5 : -0.5) * 5));
            V2 = V2.Add(TextAlignVec.Multiply((Reverse ? -0.5 : 0.5) * 5));
            V3 = V3.Add(TextAlignVec.Multiply((Reverse ? 0.5 : -0.5) * 5));
            V4 = V4.Add(TextAlignVec.Multiply((Reverse ? -0.5 : 0.5) * 5));
            g.DrawLine(PEN, (float)V1.x, (float)V1.y, (float)V2.x, (float)V2.y);
            g.DrawLine(PEN, (float)V3.x, (float)V3.y, (float)V4.x, (float)V4.y);


            SizeF StringMeret = g.MeasureString(Text, F);

            // This distance is within 2.5 px of the dimension length; the text is centered only if
            // it fits inside it.
            double BaseDimDistance = Vector3.Distance(V1, SPVecMerolegesVonal);
            Vector3 BaseVec = SPVec.Clone();
            if (BaseDimDistance >= StringMeret.Width)
            {
                // Centered case: the midpoint, lifted 1.25 px along the normal, then moved back by
                // half the text width.
                BaseVec.AddToMe(TextAlignVec.Multiply(DimLength * 0.5));
                BaseVec = BaseVec.Add(NormVecToDim.Multiply(1.25));
                BaseVec = BaseVec.Subtract(TextAlignVec.Multiply(0.5 * StringMeret.Width));
            }
            else
            {
                BaseVec.AddToMe(TextAlignVec.Multiply(-StringMeret.Width * 1.20));
                BaseVec = BaseVec.Add(NormVecToDim.Multiply(1.25));
            }
            g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            g.TranslateTransform((float)BaseVec.x, (float)BaseVec.y);
            // The text is rotated to the line's angle; for direction (0, −1) the angle is −90°, so
            // the text reads bottom to top.
            double angle = Math.Atan2(TextAlignVec.y, TextAlignVec.x);
            g.RotateTransform((float)RadianToDegree(angle));
            g.DrawString(Text, F, new SolidBrush(this.Kottaszin), new PointF(0, 0 - StringMeret.Height));
            g.ResetTransform();
        }
        /// <summary>
        /// Draws a leader toward the point Radius away from Origo in direction Orient, with an
        /// arrowhead there and a small cross at the start. With Inside, the leader starts at Origo;
        /// otherwise it starts further out and points back in. The switch sets the end offset and
        /// the fallback text alignment.
        /// </summary>
        protected void DrawRadiusDimension(Graphics g, PointF Origo, float Radius, string Text, Font font, DimOrient Orient, bool Inside = true)
        {
            Pen PEN = new Pen(Kottaszin, 1f);
            StringFormat SF = new StringFormat(StringFormatFlags.NoClip);
            PointF StartPoint = Origo;
            PointF EndPoint = new PointF();
            switch (Orient)
            {
                case DimOrient.edoN:
                    EndPoint.X = 0;
                    EndPoint.Y = 0 - Radius;
                    if (Inside)
                    {
                        SF.Alignment = StringAlignment.Center;
                        SF.LineAlignment = StringAlignment.Near;
                    }
                    else
                    {
                        SF.Alignment = StringAlignment.Center;
                        SF.LineAlignment = StringAlignment.Far;
                    }
                    break;
                case DimOrient.edoNE:
                    // Diagonals scale both axes by √2/2 ≈ 0.7071, so Radius 100 gives about
                    // (70.71, −70.71).
                    EndPoint.X = Radius * (float)(0.5 * Math.Sqrt(2));
                    EndPoint.Y = 0 - Radius * (float)(0.5 * Math.Sqrt(2));
                    if (Inside)
                    {
                        SF.Alignment = StringAlignment.Far;
                        SF.LineAlignment = StringAlignment.Near;
                    }
                    else
                    {
                        SF.Alignment = StringAlignment.Near;
                        SF.LineAlignment = StringAlignment.Far;
                    }
                    break;
                case DimOrient.edoE:
                    EndPoint.X = Radius;
                    EndPoint.Y = 0;
                    if (Inside)
                    {
                        SF.Alignment = StringAlignment.Far;
                        SF.LineAlignment = StringAlignment.Center;
                    }
                    else
                    {
                        SF.Alignment = StringAlignment.Near;
                        SF.LineAlignment = StringAlignment.Center;
                    }
                    break;
                case DimOrient.edoSE:
                    EndPoint.X = Radius * (float)(0.5 * Math.Sqrt(2));
                    EndPoint.Y = Radius * (float)(0.5 * Math.Sqrt(2));
                    if (Inside)
                    {
                        SF.Alignment = StringAlignment.Far;
                        SF.LineAlignment = StringAlignment.Far;
                    }
                    else
                    {
                        SF.Alignment = StringAlignment.Near;
                        SF.LineAlignment = StringAlignment.Near;
                    }
                    break;
                case DimOrient.edoS:
                    EndPoint.X = 0;
                    EndPoint.Y = Radius;
                    if (Inside)
                    {
                        SF.Alignment = StringAlignment.Center;
                        SF.LineAlignment = StringAlignment.Far;
                    }
                    else
                    {
                        SF.Alignment = StringAlignment.Center;
                        SF.LineAlignment = StringAlignment.Near;
                    }
                    break;
                case DimOrient.edoSW:
                    EndPoint.X = (0 - Radius) * (float)(0.5 * Math.Sqrt(2));
                    EndPoint.Y = Radius * (float)(0.5 * Math.Sqrt(2));
                    if (Inside)
                    {
                        SF.Alignment = StringAlignment.Near;
                        SF.LineAlignment = StringAlignment.Far;
                    }
                    else
                    {
                        SF.Alignment = StringAlignment.Far;
                        SF.LineAlignment = StringAlignment.Near;
                    }
                    break;
                case DimOrient.edoW:
                    EndPoint.X = 0 - Radius;
                    EndPoint.Y = 0;
                    if (Inside)
                    {
                        SF.Alignment = StringAlignment.Near;
                        SF.LineAlignment = StringAlignment.Center;
                    }
                    else
                    {
                        SF.Alignment = StringAlignment.Far;
                        SF.LineAlignment = StringAlignment.Center;
                    }
                    break;
                case DimOrient.edoNW:
                    EndPoint.X = (0 - Radius) * (float)(0.5 * Math.Sqrt(2));
                    EndPoint.Y = 0 - Radius * (float)(0.5 * Math.Sqrt(2));
                    if (Inside)
                    {
                        SF.Alignment = StringAlignment.Near;
                        SF.LineAlignment = StringAlignment.Near;
                    }
                    else
                    {
                        SF.Alignment = StringAlignment.Far;
                        SF.LineAlignment = StringAlignment.Far;
                    }
                    break;
                default:
                    break;
            }
            PointF P1 = new PointF();
            P1.X = StartPoint.X + EndPoint.X;
            P1.Y = StartPoint.Y + EndPoint.Y;

            // In the outside case, the start is mirrored through P1, so it lies 2 × Radius from
            // Origo on the same ray.
            if (!Inside)
            {
                float dX = P1.X - StartPoint.X;
                float dY = P1.Y - StartPoint.Y;
                StartPoint.X = P1.X + dX;
                StartPoint.Y = P1.Y + dY;
            }
            Vector3 BaseVec = new Vector3();
            BaseVec.Create(P1.X, P1.Y, 0);

            Vector3 NormEgynek = new Vector3();
            NormEgynek.Create(P1.X - StartPoint.X, P1.Y - StartPoint.Y, 0);
            NormEgynek.Normalize();

            Vector3 MeroleghezNorm = NormEgynek.Clone();
            double OrigX = MeroleghezNorm.x;
            MeroleghezNorm.x = MeroleghezNorm.y;
            MeroleghezNorm.y = 0 - OrigX;

            // Arrowhead: two strokes to P1 from points 4 px back along the leader and 1.5 px to
            // either side.
            Vector3 V1 = BaseVec.Subtract(NormEgynek.Multiply(4));
            Vector3 V2 = V1.Add(MeroleghezNorm.Multiply(1.5));
            Vector3 V3 = V1.Add(MeroleghezNorm.Multiply(0 - 1.5));
            g.DrawLine(PEN, StartPoint, P1);
            g.DrawLine(PEN, new PointF((float)V2.x, (float)V2.y), P1);
            g.DrawLine(PEN, new PointF((float)V3.x, (float)V3.y), P1);
            g.DrawLine(PEN, new PointF(StartPoint.X - 2, StartPoint.Y), new PointF(StartPoint.X + 2, StartPoint.Y));
            g.DrawLine(PEN, new PointF(StartPoint.X, StartPoint.Y - 2), new PointF(StartPoint.X, StartPoint.Y + 2));

            SizeF StringMeret = g.MeasureString(Text, font);
            double BaseDimDistance = Math.Sqrt((StartPoint.X - P1.X) * (StartPoint.X - P1.X) + (StartPoint.Y - P1.Y) * (StartPoint.Y - P1.Y));
            BaseDimDistance -= 4;
            Vector3 BaseVec1 = new Vector3();
            BaseVec1.Create(StartPoint.X, StartPoint.Y, 0);
            // When the text fits, it is offset sideways by 1.2 text heights and centered,
            // overriding the switch's alignment; otherwise it sits 2 px behind the start.
            if (BaseDimDistance >= StringMeret.Width)
            {
                BaseVec1.AddToMe(NormEgynek.Multiply(-0.5 * Radius));
                BaseVec1.AddToMe(MeroleghezNorm.Multiply(StringMeret.Height * 1.2));
                BaseVec1.AddToMe(NormEgynek.Multiply(0.5 * StringMeret.Width));
                SF.Alignment = StringAlignment.Center;
                SF.LineAlignment = StringAlignment.Near;
            }
            else
            {
                BaseVec1.AddToMe(NormEgynek.Multiply(-2));
            }
            g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            g.TranslateTransform((float)BaseVec1.x, (float)BaseVec1.y);
            g.DrawString(Text, font, new SolidBrush(this.Kottaszin), new PointF(0, 0), SF);
            g.ResetTransform();
        }

        /// <summary>
        /// Derived overrides call this first. Example: a 300 × 200 surface gives w1 = 235, h1 = 130
        /// and ImageCP (132.5, 105). When a size is not positive, it returns before setting
        /// ImageCP.
        /// </summary>
        public virtual void Draw(Graphics g, bool Enabled)
        {
            g.FillRectangle(new SolidBrush(Color.White), g.VisibleClipBounds);
            w = g.VisibleClipBounds.Width;
            h = g.VisibleClipBounds.Height;
            w1 = w - (AnnotationMarginLeft + AnnotationMarginRight);
            h1 = h - (AnnotationMarginTop + AnnotationMarginBottom);
            if (w1 <= 0 || h1 <= 0)
            {
                if (!Enabled) { DrawDisabledSign(g); }
                return;
            }

            ImageCP = new PointF(AnnotationMarginLeft + (w1 * 0.5f), AnnotationMarginTop + (h1 * 0.5f));
        }


        /// <summary>
        /// GraphicsPath joins each added line or arc to the previous end, so records are taken in
        /// outline order. Arcs use a 2 × radius square around CP, with angles in degrees measured
        /// clockwise on screen.
        /// </summary>
        public void DrawPolygon(Graphics g, List<DrawLineGeomRec> List, Brush B, Pen P)
        {

            GraphicsPath Path = new GraphicsPath();
            foreach (DrawLineGeomRec DLR in List)
            {
                if (DLR.Type == LineType.Linear)
                {
                    Path.AddLine(DLR.SP, DLR.EP);
                }
                else if (DLR.Type == LineType.Circular)
                {
                    float f = DLR.Radius();
                    RectangleF R = new RectangleF(DLR.CP.X - f, DLR.CP.Y - f, 2 * f, 2 * f);
                    Path.AddArc(R, (float)DLR.StartAngle, (float)DLR.SweepAngle);
                }
            }
            Region reg = new Region(Path);
            g.FillRegion(B, reg);
            g.DrawPath(P, Path);
        }
        /// <summary>
        /// Draws two semi-transparent red diagonals across the w × h surface stored by the last
        /// Draw, so it must be called after Draw.
        /// </summary>
        public void DrawDisabledSign(Graphics g)
        {
            Pen PEN = new Pen(Color.FromArgb(120, 255, 0, 0), 3);
            PointF P1 = new PointF() { X = 0, Y = 0 };
            PointF P2 = new PointF() { X = 0, Y = h };
            PointF P3 = new PointF() { X = w, Y = h };
            PointF P4 = new PointF() { X = w, Y = 0 };
            g.DrawLine(PEN, P1, P3);
            g.DrawLine(PEN, P2, P4);
        }
        /// <summary>
        /// Example: a 300 × 200 surface and a 100 × 100 drawing give X = 15 + (235 − 100)/2 = 82.5
        /// and Y = 40 + (130 − 100)/2 = 55.
        /// </summary>
        protected PointF CalculateCenteredTopLeft(float drawingWidth, float drawingHeight)
        {
            float AvailableWidth = w - AnnotationMarginLeft - AnnotationMarginRight;
            float AvailableHeight = h - AnnotationMarginTop - AnnotationMarginBottom;
            return new PointF(
                AnnotationMarginLeft + ((AvailableWidth - drawingWidth) * 0.5f),
                AnnotationMarginTop + ((AvailableHeight - drawingHeight) * 0.5f)
            );
        }
    }
}
