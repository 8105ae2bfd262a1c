/*
 * Combines type-level SectionParameters with overrides read from a FamilyInstance and returns the
 * resulting parameters.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL.SectionAnalysis.Interfaces;

public interface IParameterOverrideService
{
    Models.Parameters.SectionParameters ApplyInstanceOverrides(Models.Parameters.SectionParameters typeParams, FamilyInstance instance);

}
