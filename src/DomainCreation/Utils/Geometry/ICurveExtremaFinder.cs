/*
 * Finds the highest and lowest points by Z across a set of curves.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitApiDLL.DomainCreation.Utils.Geometry;

public interface ICurveExtremaFinder
{
    (XYZ Top, XYZ Bottom) FindZExtrema(IEnumerable<Curve> curves);
}
