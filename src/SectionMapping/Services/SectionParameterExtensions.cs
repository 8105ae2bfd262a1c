/*
 * Turns section parameters into view models, always leaving out section-name entries and, by
 * default, also those not marked valid.
 */
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace RevitApiDLL.SectionMapping.Services;

public static class SectionParameterExtensions
{
    public static List<SectionParameterViewModel> ToViewModels(
        this IEnumerable<SectionParameter> parameters,
        bool dimensionsOnly = true)
    {
        // Returns a new list, so an empty input gives an empty list, and a null input throws from
        // Where.
        return [.. parameters
            .Where(p => !p.IsSectionName)
            .Where(p => !dimensionsOnly || p.Valid)
            .Select(p => new SectionParameterViewModel(p))];
    }
}
