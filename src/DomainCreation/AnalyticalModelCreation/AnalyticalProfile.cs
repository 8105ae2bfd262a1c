/*
 * Pairs a global boundary loop with its hole loops for one panel.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL.DomainCreation.AnalyticalModelCreation
{
    public sealed record AnalyticalProfile(CurveLoop BoundaryGlobal, IReadOnlyList<CurveLoop> HolesGlobal);
}
