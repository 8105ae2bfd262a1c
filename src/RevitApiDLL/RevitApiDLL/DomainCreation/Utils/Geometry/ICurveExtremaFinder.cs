using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitApiDLL.DomainCreation.Utils.Geometry;

public interface ICurveExtremaFinder
{
    (XYZ Bottom, XYZ Top) FindZExtrema(IEnumerable<Curve> curves);
}
