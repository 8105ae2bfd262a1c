/*
 * Contour piece that yields Revit curves on a plane, or curves orthogonally projected from one
 * plane onto another.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitApiDLL.DomainCreation.Data.ContourSegment;

public interface IContourSegment
{
    IReadOnlyList<Curve> ToRevitCurve(Plane plane);
    IReadOnlyList<Curve> ToOrthogonalProjection(Plane sourcePlane, Plane targetPlane);
}
