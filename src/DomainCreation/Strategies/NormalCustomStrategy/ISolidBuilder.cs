/*
 * Builds a Revit Solid from a DomainFamilyGeometry.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL.DomainCreation.Strategies.NormalCustomStrategy;

public interface ISolidBuilder
{
    Solid CreateSolid(DomainFamilyGeometry geometry);
}
