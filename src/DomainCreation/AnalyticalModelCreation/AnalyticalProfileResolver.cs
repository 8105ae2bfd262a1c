/*
 * Turns a domain's boundary and each hole contour into Revit CurveLoops on the plane spanned by
 * its local coordinate system's origin, X basis and Y basis. Hole loops keep the order of
 * HoleContours, and no holes gives an empty list.
 */
using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Data.ContourSegment;
using RevitApiDLL.DomainCreation.Data;

namespace RevitApiDLL.DomainCreation.AnalyticalModelCreation
{
    public sealed class AnalyticalProfileResolver : IAnalyticalProfileResolver
    {
        public AnalyticalProfile Resolve(DomainData data)
        {
            ArgumentNullException.ThrowIfNull(data);

            var lcs = data.LocalCoordinateSystem;
            var plane = Plane.CreateByOriginAndBasis(lcs.Origin, lcs.BasisX, lcs.BasisY);

            var boundary = data.BoundaryContour.ToRevitCurveLoop(plane);

            var holes = data.HoleContours
                .Select(h => h.ToRevitCurveLoop(plane))
                .ToList(); // prefer materialized immutable-ish list for downstream use

            return new AnalyticalProfile(boundary, holes);
        }
    }
}
