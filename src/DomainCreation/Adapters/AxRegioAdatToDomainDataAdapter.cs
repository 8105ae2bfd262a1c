/*
 * Converts one AxisVM region (AxRegioAdat) into DomainData for Revit, scaling every length from
 * metres to feet. Convert takes the start of the first edge of the first polygon as (u0, v0).
 * BuildLcs puts the transform origin at that point, and every contour coordinate is shifted by it,
 * so contours are local to that origin. The first polygon becomes the boundary and any later ones
 * become holes. Eccentricity and thickness each become a three-point definition: either one value
 * repeated at three reference points, or three explicit point and value pairs.
 */
using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Data;
using RevitApiDLL.DomainCreation.Data.ContourSegment;
using RevitApiDLL.DomainCreation.Exceptions;
using System;
using System.Collections.Generic;

namespace RevitApiDLL.DomainCreation.Adapters
{
    public class AxRegioAdatToDomainDataAdapter : IDomainDataAdapter
    {
        public DomainData Convert(AxRegioAdat r)
        {
            // Polygons[0] must exist and have at least one edge; otherwise indexing throws before
            // anything is built.
            var polygonZero = r.FKontur.Polygons[0];
            var firstEdge = polygonZero.Edges[0];
            double u0 = firstEdge.X1;
            double v0 = firstEdge.Y1;

            return new DomainData(
                type: MapType(r),
                localCoordinateSystem: BuildLcs(r, u0, v0),
                boundaryContour: ConvertContour(polygonZero, u0, v0),
                ecc: BuildEccentricity(r),
                thick: BuildThickness(r),
                materialIndex: r.FAnyagIndex,
                isFoundation: r.FAgyazott,
                holeContours: ConvertHoles(r.FKontur.Polygons, u0, v0)
            );
        }

        private DomainType MapType(AxRegioAdat r)
        {
            // The checks run in order and the first flag that is set wins, so a region with both
            // FBordas and FUreges set maps to Ribbed, and one with no flag set is Normal.
            if (r.FBordas) return DomainType.Ribbed;
            if (r.FUreges) return DomainType.HollowCore;
            if (r.FKompozit) return DomainType.CompositeRibbedSlab;
            return DomainType.Normal;
        }

        private Transform BuildLcs(AxRegioAdat r, double u0, double v0)
        {
            var m = r.FMatrix;
            // The origin is the first vertex (u0, v0) at height FzKoord, passed through LocToGlob
            // and then scaled, so a point 2 m out lands 6.5617 ft out.
            var planeOriginLocal = new XYZ(u0, v0, r.FzKoord);
            m.LocToGlob(ref planeOriginLocal);
            planeOriginLocal = planeOriginLocal.Multiply(3.280839895013123);// XYZ in axisVM in m, in Revit in foot
            Vector3 bx = m.dirX();
            // The direction vectors are copied into the transform as returned, with no scaling or
            // normalising.
            Vector3 by = m.dirY();
            Vector3 bz = m.dirZ();

            Transform tr = Transform.Identity;
            tr.BasisX = new XYZ(bx.x, bx.y, bx.z);
            tr.BasisY = new XYZ(by.x, by.y, by.z);
            tr.BasisZ = new XYZ(bz.x, bz.y, bz.z);
            tr.Origin = planeOriginLocal;

            return tr;
        }

        /// <summary>
        /// Each edge becomes one segment, in the polygon's own edge order.
        /// </summary>
        private IReadOnlyList<IContourSegment> ConvertContour(Polygon polygon, double u0, double v0)
        {
            var segments = new List<IContourSegment>();

            foreach (var edge in polygon.Edges)
            {
                segments.Add(ConvertEdge(edge, u0, v0));
            }

            return segments;
        }

        private IReadOnlyList<IReadOnlyList<IContourSegment>> ConvertHoles(Polygon[] polygons, double u0, double v0)
        {
            // With at most one polygon a shared empty array is returned. Each later polygon is
            // shifted by the boundary's (u0, v0), not by its own first vertex.
            if (polygons.Length <= 1)
                return Array.Empty<IReadOnlyList<IContourSegment>>();

            var holes = new List<IReadOnlyList<IContourSegment>>();

            for (int i = 1; i < polygons.Length; i++)
            {
                holes.Add(ConvertContour(polygons[i], u0, v0));
            }

            return holes;
        }

        private IContourSegment ConvertEdge(PolygonEdge edge, double u0, double v0)
        {
            const double feetPerAxisvmMeter = 3.280839895013123;

            // Points are shifted by (u0, v0) before scaling. With u0 = 2, v0 = 1 and an edge
            // starting at (3, 1), start becomes (3.2808, 0), and the first boundary vertex always
            // lands on (0, 0).
            var start = new UV((edge.X1 - u0) * feetPerAxisvmMeter, (edge.Y1 - v0) * feetPerAxisvmMeter);
            var end = new UV((edge.X2 - u0) * feetPerAxisvmMeter, (edge.Y2 - v0) * feetPerAxisvmMeter);

            switch (edge.Info.EdgeType)
            {
                case eEdgeType.EtLine:
                    return new LineContourSegment(start, end);

                case eEdgeType.EtCircleArc:
                    {
                        var center = new UV((edge.Info.Cpx - u0) * feetPerAxisvmMeter, (edge.Info.Cpy - v0) * feetPerAxisvmMeter);
                        return new ArcContourSegment(start, end, center, edge.Info.PositiveAngle);
                    }

                case eEdgeType.EtEllipse:
                    {
                        var center = new UV((edge.Info.Cpx - u0) * feetPerAxisvmMeter, (edge.Info.Cpy - v0) * feetPerAxisvmMeter);
                        // MajorEndX/Y is a point, so it is shifted and scaled like the others,
                        // while AspectRatio and PositiveAngle pass through unchanged.
                        var majorEnd = new UV((edge.Info.MajorEndX - u0) * feetPerAxisvmMeter, (edge.Info.MajorEndY - v0) * feetPerAxisvmMeter);

                        return new EllipseContourSegment(start, end, center, majorEnd, edge.Info.AspectRatio, edge.Info.PositiveAngle);
                    }

                default:
                    // Any other edge type stops the whole conversion.
                    throw new InvalidInputDataException(
                        $"Unsupported edge type: {edge.Info.EdgeType}",
                        nameof(AxRegioAdatToDomainDataAdapter));
            }
        }

        private ThreePointDefinition BuildEccentricity(AxRegioAdat r)
        {
            var feetPerAxisvmMeter = 3.280839895013123;
            var pts = r.FExcRec;
            // Eccentricity is zero at the three reference points when FKulpontos is false or RExc
            // is default or ExcNone.
            if (!r.FKulpontos || pts.RExc == default || pts.RExc == eTartomanyExcentricitas.ExcNone)
            {
                return ConstantThreePoint(ContourReferencePoints(r), 0);
            }

            if (pts.RExc == eTartomanyExcentricitas.ExcAllando)
            {
                // For ExcAllando only Rv.X is used, repeated at all three points, so Rv.X = 0.1
                // gives 0.328 ft at each.
                return ConstantThreePoint(ContourReferencePoints(r), pts.Rv.X * feetPerAxisvmMeter);
            }

            // Rp1, Rp2 and Rp3 pair with Rv.X, Rv.Y and Rv.Z in that order. These points are only
            // scaled, not passed through LocToGlob.
            var p1 = ToXYZFeet(pts.Rp.Rp1);
            var p2 = ToXYZFeet(pts.Rp.Rp2);
            var p3 = ToXYZFeet(pts.Rp.Rp3);

            return new ThreePointDefinition(p1, pts.Rv.X * feetPerAxisvmMeter, p2, pts.Rv.Y * feetPerAxisvmMeter, p3, pts.Rv.Z * feetPerAxisvmMeter);
        }

        private ThreePointDefinition BuildThickness(AxRegioAdat r)
        {
            var feetPerAxisvmMeter = 3.280839895013123;
            var pts = r.FVastRec;
            // When FValtVast is false or RValtozas is default, FVastagsag is repeated at the
            // reference points, so 0.2 m becomes 0.656 ft.
            if (!r.FValtVast || pts.RValtozas == default)
            {
                return ConstantThreePoint(ContourReferencePoints(r), r.FVastagsag * feetPerAxisvmMeter);
            }

            var p1 = ToXYZFeet(pts.Rp.Rp1);
            var p2 = ToXYZFeet(pts.Rp.Rp2);
            var p3 = ToXYZFeet(pts.Rp.Rp3);

            return new ThreePointDefinition(
                p1, pts.Rv.X * feetPerAxisvmMeter,
                p2, pts.Rv.Y * feetPerAxisvmMeter,
                p3, pts.Rv.Z * feetPerAxisvmMeter
            );
        }

        private static ThreePointDefinition ConstantThreePoint((XYZ p1, XYZ p2, XYZ p3) pts, double value)
        {
            return new ThreePointDefinition(pts.p1, value, pts.p2, value, pts.p3, value);
        }

        private (XYZ p1, XYZ p2, XYZ p3) ContourReferencePoints(AxRegioAdat r)
        {
            // The 1.0 offsets are added in local AxisVM units before LocToGlob.
            PolygonEdge[] edges = r.FKontur.Polygons[0].Edges;

            // three non-collinear points of the region's plane: a contour may have fewer than three edges (a full circle has one)
            return (
                LocalToGlobalFeet(r, edges[0].X1, edges[0].Y1),
                LocalToGlobalFeet(r, edges[0].X1 + 1.0, edges[0].Y1),
                LocalToGlobalFeet(r, edges[0].X1, edges[0].Y1 + 1.0)
            );
        }

        private XYZ LocalToGlobalFeet(AxRegioAdat r, double u, double v)
        {
            // This follows the same path as the origin in BuildLcs, so the first reference point
            // coincides with the transform origin.
            var p = new XYZ(u, v, r.FzKoord);
            r.FMatrix.LocToGlob(ref p);
            return p.Multiply(3.280839895013123); // XYZ in AxisVM in m, in Revit in foot
        }

        private static XYZ ToXYZFeet(double[] arr)
        {
            // arr must hold at least three values, read as x, y and z in metres.
            var pMeter = new XYZ(arr[0], arr[1], arr[2]);
            return pMeter.Multiply(3.280839895013123);
        }
    }
}
