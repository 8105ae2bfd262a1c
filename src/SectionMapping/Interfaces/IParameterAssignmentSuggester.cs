/*
 * Suggests pairings of AxisVM parameter names with Revit dimension names as
 * AxisParameterAssignment entries.
 */
using System.Collections.Generic;
using RevitApiDLL.SectionMapping.Models;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface IParameterAssignmentSuggester
{
    IReadOnlyList<AxisParameterAssignment> Suggest(
        IReadOnlyList<string> axisParameterNames,
        IReadOnlyList<string> revitDimensionNames);
}
