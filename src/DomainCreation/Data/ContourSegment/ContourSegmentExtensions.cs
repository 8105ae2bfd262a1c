/*
 * Joins the curves of each segment, in order, into one CurveLoop on the given plane; the segments
 * must meet end to end because CurveLoop.Append requires contiguous curves.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL.DomainCreation.Data.ContourSegment;

internal static class ContourSegmentExtensions
{
  public static CurveLoop ToRevitCurveLoop( this IEnumerable<IContourSegment> segments, Plane plane )
  {
    var curveLoop = new CurveLoop();
    
    foreach (var segment in segments)
      foreach (var curve in segment.ToRevitCurve( plane ))
        curveLoop.Append( curve );
    return curveLoop;
  }
}
