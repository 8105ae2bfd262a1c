/*
 * Decides whether a Revit element still matches its counterpart in a re-read AxisVM file. Compare
 * runs the subclass's geometry test first and checks the material only when the geometry is Equal
 * and the workflow compares more than geometry. DontKnow records in AmbiguityReason why a case was
 * left open. The linear subclass matches members by their end points; the planar one matches
 * domains by thickness and by the X, Y and, for walls, Z extent of the tessellated contour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
    /// <summary>
    /// Compares an element of the Revit model with the element of the refreshed AxisVM file that carries its workflow
    /// GUID: Equal (nothing to import), Different (imported again) or DontKnow (ambiguous, AmbiguityReason says why).
    /// Geometry is compared in metres; the material too when WorkFlow.CompareType asks for it.
    /// </summary>
    public abstract class ElementComparer
    {
        /// <summary>
        /// In metres, so 1 mm; Near and SameExtent use it with a strict less-than.
        /// </summary>
        protected const double Tolerance = 0.001;

        protected readonly Element _elemOrig;
        protected readonly ImportFromAxis _importObj;
        protected readonly Document _document;
        protected readonly WorkFlow _workFlow;

        /// <summary>
        /// Only DontKnow changes it; read it after Compare has returned DontKnow.
        /// </summary>
        public AmbiguityReason AmbiguityReason = AmbiguityReason.UnknownError;

        protected ElementComparer(Element elemOrig, ImportFromAxis importObj, Document document, WorkFlow workFlow)
        {
            _elemOrig = elemOrig;
            _importObj = importObj;
            _document = document;
            _workFlow = workFlow;
        }

        protected abstract int AnyagIndex { get; }

        protected abstract CompareResult CompareGeometry();

        protected abstract ElementId RevitMaterialId();

        public CompareResult Compare()
        {
            CompareResult result = CompareGeometry();
            // Any result but Equal is final, and a geometry-only workflow never looks at the
            // material.
            if (result != CompareResult.Equal || _workFlow.CompareType == WorkFlowCompareType.Geometry)
                return result;

            ElementId materialId = RevitMaterialId();
            if (materialId == null || materialId == ElementId.InvalidElementId)
                return DontKnow(AmbiguityReason.NoRevitMaterial);

            // An index of 0 or less, or one past the end of FAxMaterials, gives Different rather
            // than DontKnow.
            if (AnyagIndex <= 0 || AnyagIndex >= _importObj.FAxMaterials.Count)
                return CompareResult.Different;

            AxMaterial axMaterial = _importObj.FAxMaterials[AnyagIndex];
            // A material mapped to a Revit material is matched by element id; otherwise the Revit
            // material's name must equal the AxisVM name exactly.
            bool same = axMaterial.AssignedMaterial != null
                ? axMaterial.AssignedMaterial.Id == materialId
                : (_document.GetElement(materialId) as Material)?.Name == axMaterial.RNev;

            return same ? CompareResult.Equal : CompareResult.Different;
        }

        protected CompareResult DontKnow(AmbiguityReason reason)
        {
            AmbiguityReason = reason;
            return CompareResult.DontKnow;
        }

        protected static bool Near(XYZ a, XYZ b) => a.DistanceTo(b) < Tolerance;

        protected static XYZ Plan(XYZ p) => new XYZ(p.X, p.Y, 0.0);

        /// <summary>
        /// Compares only the minimum and the maximum of each sequence; neither may be empty, since
        /// Min and Max throw on an empty sequence.
        /// </summary>
        protected static bool SameExtent(IEnumerable<double> a, IEnumerable<double> b)
            => Math.Abs(a.Min() - b.Min()) < Tolerance && Math.Abs(a.Max() - b.Max()) < Tolerance;
    }

    /// <summary> A beam or column against a member of the file: end points and material. </summary>
    public class LinearElementComparer : ElementComparer
    {
        private readonly SzerkelemAdat _szerkelem;

        public LinearElementComparer(Element elemOrig, SzerkelemAdat szerkelem, ImportFromAxis importObj, Document document, WorkFlow workFlow)
            : base(elemOrig, importObj, document, workFlow)
        {
            _szerkelem = szerkelem;
        }

        protected override int AnyagIndex => _szerkelem.FAnyagSz;

        protected override ElementId RevitMaterialId()
            => _elemOrig.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM)?.AsElementId();

        protected override CompareResult CompareGeometry()
        {
            // Different start and end sections mark a tapered member, which is left undecided.
            if (_szerkelem.FSzelv1 != _szerkelem.FSzelv2)
                return DontKnow(AmbiguityReason.TaperedLinearElemenent);

            XYZ start = _importObj.FVertices[_szerkelem.FVonalGeomRec.R1];
            XYZ end = _importObj.FVertices[_szerkelem.FVonalGeomRec.R2];

            switch (_elemOrig.Location)
            {
                case LocationCurve locationCurve:
                    XYZ p0 = locationCurve.Curve.GetEndPoint(0).AsMeter();
                    XYZ p1 = locationCurve.Curve.GetEndPoint(1).AsMeter();
                    // Either direction matches, so a beam drawn from B to A equals a member from A
                    // to B.
                    return (Near(p0, start) && Near(p1, end)) || (Near(p0, end) && Near(p1, start))
                        ? CompareResult.Equal
                        : CompareResult.Different;

                case LocationPoint locationPoint:
                    // a vertical column standing on its point (its height is not compared)
                    XYZ point = locationPoint.Point.AsMeter();
                    // Both file end points must share one plan position, and the Revit point must
                    // lie within 1 mm of it in plan.
                    return Near(Plan(start), Plan(end)) && Near(Plan(point), Plan(start))
                        ? CompareResult.Equal
                        : CompareResult.Different;

                default:
                    return DontKnow(AmbiguityReason.UnImplementedFrameType);
            }
        }
    }

    /// <summary> A wall or floor against a domain of the file: thickness, extent of the contour and material. </summary>
    public class PlanarElementComparer : ElementComparer
    {
        private readonly AxRegioAdat _regio;

        public PlanarElementComparer(Element elemOrig, AxRegioAdat regio, ImportFromAxis importObj, Document document, WorkFlow workFlow)
            : base(elemOrig, importObj, document, workFlow)
        {
            _regio = regio;
        }

        protected override int AnyagIndex => _regio.FAnyagIndex;

        /// <summary> The material of the structural layer, the one the export writes. </summary>
        protected override ElementId RevitMaterialId()
        {
            CompoundStructure structure = (_document.GetElement(_elemOrig.GetTypeId()) as HostObjAttributes)?.GetCompoundStructure();
            // A type with no compound structure or no structural layer gives null, which Compare
            // turns into NoRevitMaterial.
            return structure == null || structure.StructuralMaterialIndex < 0 ? null : structure.GetMaterialId(structure.StructuralMaterialIndex);
        }

        protected override CompareResult CompareGeometry()
        {
            // Every contour curve is tessellated into points, so arcs are judged by their
            // tessellation points; the Count check below keeps SameExtent away from empty
            // sequences.
            List<XYZ> contour = _regio.FGlobContours.Cast<CurveArray>().SelectMany(curves => curves.Cast<Curve>())
                .SelectMany(curve => curve.Tessellate()).ToList();
            // A null view gives the model's bounding box; a missing box leaves the case undecided.
            BoundingBoxXYZ box = _elemOrig.get_BoundingBox(null);
            if (contour.Count == 0 || box == null)
                return DontKnow(AmbiguityReason.UnknownError);

            double thickness;
            List<XYZ> outline;
            switch (_elemOrig)
            {
                case Wall wall when wall.Location is LocationCurve locationCurve:
                    // the domain stands on the location line, from the bottom to the top of the wall
                    thickness = wall.Width;
                    // Only the two ends of the location line set the plan extent, so the wall's
                    // thickness does not widen it.
                    outline = new List<XYZ> { locationCurve.Curve.GetEndPoint(0), locationCurve.Curve.GetEndPoint(1) };
                    // The box's vertical extent, in metres, must match the Z range of the contour.
                    if (!SameExtent(new[] { box.Min.Z, box.Max.Z }.Select(z => z.AsMeter()), contour.Select(p => p.Z)))
                        return CompareResult.Different;
                    break;

                case Floor floor:
                    thickness = floor.get_Parameter(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM).AsDouble();
                    // The box corners span the floor's plan extent; its Z is not compared.
                    outline = new List<XYZ> { box.Min, box.Max };
                    break;

                default:
                    return DontKnow(AmbiguityReason.UnImplementedFrameType);
            }

            outline = outline.Select(p => p.AsMeter()).ToList();
            // For example, a floor 0.2 m thick whose box runs in X from 0 to 6 m matches a domain
            // 0.2004 m thick with contour X from 0.0005 to 6.0008 m, since each difference stays
            // under 0.001.
            return Math.Abs(thickness.AsMeter() - _regio.FVastagsag) < Tolerance
                   && SameExtent(outline.Select(p => p.X), contour.Select(p => p.X))
                   && SameExtent(outline.Select(p => p.Y), contour.Select(p => p.Y))
                ? CompareResult.Equal
                : CompareResult.Different;
        }
    }
}
