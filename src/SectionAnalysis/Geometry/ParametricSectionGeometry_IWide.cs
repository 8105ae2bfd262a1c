using Autodesk.Revit.DB.Structure.StructuralSections;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace RevitApiDLL.SectionAnalysis.Geometry
{
    public class ParametricSectionGeometry_IWide : ParametricSectionGeometry
    {
        /// <summary>
        /// Overall height in millimetres; the straight web length in CalcPoints is H less both
        /// flanges and both fillets.
        /// </summary>
        private double H;
        private double B;
        private double tf;
        private double tw;
        /// <summary>
        /// Web-to-flange fillet radius; a value of zero removes all four fillet arcs from the
        /// outline.
        /// </summary>
        private double r;

        /// <summary>
        /// The Revit values are converted to millimetres here, and every later calculation assumes
        /// that unit.
        /// </summary>
        public ParametricSectionGeometry_IWide(Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionIWideFlange iWide, Autodesk.Revit.DB.Structure.StructuralSections.StructuralSectionShape shape) : base(shape)
        {

            H = Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(iWide.Height, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            B = Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(iWide.Width, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            tf = Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(iWide.FlangeThickness, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            tw = Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(iWide.WebThickness, Autodesk.Revit.DB.UnitTypeId.Millimeters);
            r = Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(iWide.WebFillet, Autodesk.Revit.DB.UnitTypeId.Millimeters);

        }

        /// <summary>
        /// Preview sizes with equal height and width (300 x 300, tf 25, tw 10, r 25); the shape is
        /// fixed to IWideFlange.
        /// </summary>
        public ParametricSectionGeometry_IWide() : base(StructuralSectionShape.IWideFlange)
        {
            H = 300;
            B = 300;
            tf = 25;
            tw = 10;
            r = 25;
        }

        /// <summary>
        /// Arguments follow the index order of GetParamNames; no range checks are made.
        /// </summary>
        public ParametricSectionGeometry_IWide(double _H, double _B, double _tf, double _tw, double _r) : base(StructuralSectionShape.IWideFlange)
        {
            H = _H;
            B = _B;
            tf = _tf;
            tw = _tw;
            r = _r;
        }

        /// <summary>
        /// The index order matches the explicit-value constructor and WriteToStream.
        /// </summary>
        protected override List<Utilities.ParamNameOrderRec> GetParamNames()
        {
            List<Utilities.ParamNameOrderRec> list = new List<Utilities.ParamNameOrderRec>();
            list.Add(new Utilities.ParamNameOrderRec { Index = 0, Name = "H" });
            list.Add(new Utilities.ParamNameOrderRec { Index = 1, Name = "B" });
            list.Add(new Utilities.ParamNameOrderRec { Index = 2, Name = "tf" });
            list.Add(new Utilities.ParamNameOrderRec { Index = 3, Name = "tw" });
            list.Add(new Utilities.ParamNameOrderRec { Index = 4, Name = "r" });

            return list;
        }

        public override void WriteToStream(BinaryWriter writer, VersionRec FileVersion, string prefix)
        {
            // The base record is written first, then H, B, tf, tw and r in index order; swapping
            // calls here changes the stream layout.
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
            // A zero height, width, flange or web thickness ends drawing right after the base
            // call, so no outline, marks or disabled sign appear; r may be zero.
            if (H == 0 || B == 0 || tf == 0 || tw == 0)//empty section 
            {
                return;
            }

            // The larger side sets the scale, and the other drawn size is recomputed from it. With
            // the square defaults H is not greater than B, so Ratio = w1/300 and h1 becomes equal
            // to w1.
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
            // LineGeom is cleared and refilled by CalcPoints with the same TopLeft and Ratio the
            // marks below use, so the shape and the marks stay aligned.
            CalcPoints(TopLeft, Ratio, ref LineGeom);
            DrawPolygon(g, LineGeom, kitoltes, pen);
            // The right edge is labelled in three pieces from the bottom (tf, H-2*tf, tf),
            // followed by one mark for the full height.
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y + h1 - (float)(Ratio * tf)), ImageCP, "tf", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1 - (float)(Ratio * tf)), new PointF(TopLeft.X + w1, TopLeft.Y + (float)(Ratio * tf)), ImageCP, "H-2*tf", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + (float)(Ratio * tf)), new PointF(TopLeft.X + w1, TopLeft.Y), ImageCP, "tf", SzovegFont, 1);
            DrawDimension(g, new PointF(TopLeft.X + w1, TopLeft.Y + h1), new PointF(TopLeft.X + w1, TopLeft.Y), ImageCP, "H", SzovegFont, 2);
            DrawDimension(g, new PointF(TopLeft.X, TopLeft.Y), new PointF(TopLeft.X + w1, TopLeft.Y), ImageCP, "B", SzovegFont, 1);

            DrawDimension(g, new PointF(TopLeft.X + 0.5f * w1 - 0.5f * (float)(Ratio * tw), TopLeft.Y + 0.5f * h1), new PointF(TopLeft.X + 0.5f * w1 + 0.5f * (float)(Ratio * tw), TopLeft.Y + 0.5f * h1), ImageCP, "tw", SzovegFont, 1);
            // Anchored at the centre of the upper-right fillet: half the width plus tw/2 plus r
            // across, and tf + r down, scaled. This matches the centre of the final arc in
            // CalcPoints.
            DrawRadiusDimension(g, new PointF(TopLeft.X + 0.5f * w1 + 0.5f * (float)(Ratio * tw) + (float)(Ratio * r), TopLeft.Y + (float)(Ratio * tf) + (float)(Ratio * r)), (float)(Ratio * r), "r", SzovegFont, DimOrient.edoNW, true);


            if (!Enabled)
                DrawDisabledSign(g);
        }

        /// <summary>
        /// Produces one closed chain from TopLeft: down the left tip of the top flange, along its
        /// underside to the web, down the left web face, out along the bottom flange to the left
        /// edge, across the bottom, and back up the right side by the mirrored route. The chain is
        /// built by moving only RefP2, which is passed by ref with RefP1 to each segment call.
        /// </summary>
        protected override void CalcPoints(PointF TopLeft, float Ratio, ref List<Utilities.DrawLineGeomRec> List)
        {
            List.Clear();
            float RefTf = (float)(Ratio * tf);
            float RefTw = (float)(Ratio * tw);
            float RefH = (float)(Ratio * H);
            float RefB = (float)(Ratio * B);
            float RefR = (float)(Ratio * r);
            // DiffRowXW1 is each straight flange underside beside the fillet, and DiffRowYW1 is
            // the straight web between fillets. For the defaults at Ratio 1: (300 - 10 - 50)/2 =
            // 120 and 300 - 50 - 50 = 200.
            float DiffRowXW1 = (RefB - RefTw - 2 * RefR) * (float)(0.5);
            float DiffRowYW1 = RefH - 2 * RefTf - 2 * RefR;


            PointF RefP1 = new PointF(TopLeft.X, TopLeft.Y);
            PointF RefP2 = new PointF(TopLeft.X, TopLeft.Y + RefTf);
            // RefP3 only holds arc centres and is always set before each arc call.
            PointF RefP3 = new PointF(0, 0);

            AddNextLine(ref RefP1, ref RefP2, List);
            RefP2.X += DiffRowXW1;
            AddNextLine(ref RefP1, ref RefP2, List);
            if (r > 0)
            {
                // X is captured before the move and Y after it, which places the centre at the
                // inner corner, r from both the flange underside and the web face.
                RefP3.X = RefP2.X;
                RefP2.X += RefR;
                RefP2.Y += RefR;
                RefP3.Y = RefP2.Y;
                AddNextArc(ref RefP1, ref RefP2, RefP3, List, true);
            }
            // The web is drawn straight for DiffRowYW1 between the upper and lower fillets.
            RefP2.Y += DiffRowYW1;
            AddNextLine(ref RefP1, ref RefP2, List);
            if (r > 0)
            {
                RefP3.Y = RefP2.Y;
                RefP2.X -= RefR;
                RefP2.Y += RefR;
                RefP3.X = RefP2.X;
                AddNextArc(ref RefP1, ref RefP2, RefP3, List, true);
            }

            RefP2.X -= DiffRowXW1;
            AddNextLine(ref RefP1, ref RefP2, List);
            RefP2.Y += RefTf;
            AddNextLine(ref RefP1, ref RefP2, List);
            // The bottom edge spans the full width B from the left edge to the right edge.
            RefP2.X += RefB;
            AddNextLine(ref RefP1, ref RefP2, List);
            RefP2.Y -= RefTf;
            AddNextLine(ref RefP1, ref RefP2, List);
            RefP2.X -= DiffRowXW1;
            AddNextLine(ref RefP1, ref RefP2, List);
            if (r > 0)
            {
                RefP3.X = RefP2.X;
                RefP2.X -= RefR;
                RefP2.Y -= RefR;
                RefP3.Y = RefP2.Y;
                AddNextArc(ref RefP1, ref RefP2, RefP3, List, true);
            }
            RefP2.Y -= DiffRowYW1;
            AddNextLine(ref RefP1, ref RefP2, List);
            if (r > 0)
            {
                RefP3.Y = RefP2.Y;
                RefP2.X += RefR;
                RefP2.Y -= RefR;
                RefP3.X = RefP2.X;
                AddNextArc(ref RefP1, ref RefP2, RefP3, List, true);
            }
            RefP2.X += DiffRowXW1;
            AddNextLine(ref RefP1, ref RefP2, List);
            RefP2.Y -= RefTf;
            AddNextLine(ref RefP1, ref RefP2, List);
            // The top edge returns to TopLeft and closes the outline.
            RefP2.X -= RefB;
            AddNextLine(ref RefP1, ref RefP2, List);
        }

    }

}
