/*
 * Describes a straight contour segment by its 2D start and end, mapped onto a plane as a bound
 * line or projected orthogonally from a source plane onto a target plane.
 */
using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Utils.Geometry;

namespace RevitApiDLL.DomainCreation.Data.ContourSegment;

public sealed class LineContourSegment : IContourSegment
{
  public UV Start { get; }
  public UV End { get; }
  
  public LineContourSegment( UV start, UV end )
  {
    Start = start;
    End = end;
  }

  public IReadOnlyList<Curve> ToRevitCurve( Plane plane )
    => [Line.CreateBound( GeometryUtil.Map( Start, plane ), GeometryUtil.Map( End, plane ) )];

  public IReadOnlyList<Curve> ToOrthogonalProjection( Plane sourcePlane, Plane targetPlane )
  {
    var s = GeometryUtil.ProjectPointOntoPlane( GeometryUtil.Map( Start, sourcePlane ), targetPlane );
    // Line.CreateBound rejects coinciding endpoints, so a segment parallel to the target plane's
    // normal cannot be projected.
    var e = GeometryUtil.ProjectPointOntoPlane( GeometryUtil.Map( End, sourcePlane ), targetPlane );
    return [Line.CreateBound( s, e )];
  }
}
