/*
 * Fills one shared picked array and one shared used set over three passes, each skipping names
 * already in the used set. The passes must run in this order so that exact and alias matches claim
 * their dimensions before positional filling hands out the rest. The result keeps one entry per
 * axis name, in input order, with null where no dimension was left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;

namespace RevitApiDLL.SectionMapping.Services;

/// <summary>
/// Pure logic: takes axis names + Revit dimension names and returns
/// an axis -> dimension mapping. No Revit API used here, so this can be
/// unit-tested. Algorithm: exact name match -> alias match -> fill the rest
/// in parameter order.
/// </summary>
public class ParameterAssignmentSuggester : IParameterAssignmentSuggester
{
    // Usual axis-table names -> alternative Revit dimension names
    private static readonly IReadOnlyDictionary<string, string[]> NameAliases =
        new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            ["H"] = new[] { "Height" },
            ["B"] = new[] { "Width" },
            ["tf"] = new[] { "Flange Thickness" },
            ["tw"] = new[] { "Web Thickness" },
            ["r"] = new[] { "Web Fillet" },
            ["r1"] = new[] { "Flange Fillet", "Inner Fillet" },
            ["r2"] = new[] { "Web Fillet", "Outer Fillet" },
            ["D"] = new[] { "Diameter" },
            ["t"] = new[] { "Wall Nominal Thickness", "Wall Design Thickness", "Thickness" },
            ["B1"] = new[] { "Top Flange Width" },
            ["B2"] = new[] { "Bottom Flange Width" },
            ["tf1"] = new[] { "Top Flange Thickness" },
            ["tf2"] = new[] { "Bottom Flange Thickness" },
        };

    public IReadOnlyList<AxisParameterAssignment> Suggest(
        IReadOnlyList<string> axisParameterNames,
        IReadOnlyList<string> revitDimensionNames)
    {
        ArgumentNullException.ThrowIfNull(axisParameterNames);
        ArgumentNullException.ThrowIfNull(revitDimensionNames);

        // picked holds the chosen dimension for each axis index and stays null where no pass
        // assigns one; used carries claimed names from one pass to the next.
        var picked = new string?[axisParameterNames.Count];
        var used = new HashSet<string>(StringComparer.Ordinal);

        // Example: axis names [H, B, tw, x] with dimensions [Height, b, Web Thickness, Depth]:
        // pass one gives B to b, pass two gives H to Height and tw to Web Thickness, and pass
        // three gives x to Depth.
        MatchExactNames(axisParameterNames, revitDimensionNames, picked, used);
        MatchAliases(axisParameterNames, revitDimensionNames, picked, used);
        FillRemainingByPosition(revitDimensionNames, picked, used);

        return axisParameterNames
            .Select((axisName, index) => new AxisParameterAssignment(axisName, picked[index]))
            .ToList();
    }

    // 1. Pass: it picks the first that has the exactly same name
    private static void MatchExactNames(
        IReadOnlyList<string> axisParameterNames,
        IReadOnlyList<string> revitDimensionNames,
        string?[] picked,
        HashSet<string> used)
    {
        for (var i = 0; i < axisParameterNames.Count; i++)
        {
            var exactMatch = FindFreeDimension(revitDimensionNames, axisParameterNames[i], used);
            if (exactMatch is not null)
            {
                picked[i] = exactMatch;
                used.Add(exactMatch);
            }
        }
    }

    // 2. Pass: it matches with alias names
    private static void MatchAliases(
        IReadOnlyList<string> axisParameterNames,
        IReadOnlyList<string> revitDimensionNames,
        string?[] picked,
        HashSet<string> used)
    {
        for (var i = 0; i < axisParameterNames.Count; i++)
        {
            if (picked[i] is not null)
            {
                continue;
            }

            if (!NameAliases.TryGetValue(axisParameterNames[i], out var aliases))
            {
                continue;
            }

            // Aliases are tried in listed order, so for r1 a free Flange Fillet wins over Inner
            // Fillet; r and r2 both list Web Fillet, so whichever of them comes first in the input
            // claims it.
            foreach (var alias in aliases)
            {
                var match = FindFreeDimension(revitDimensionNames, alias, used);
                if (match is not null)
                {
                    picked[i] = match;
                    used.Add(match);
                    break;
                }
            }
        }
    }

    // 3. Pass: the rest in positional order
    private static void FillRemainingByPosition(
        IReadOnlyList<string> revitDimensionNames,
        string?[] picked,
        HashSet<string> used)
    {
        // The queue keeps the dimensions' original order and is built after the first two passes,
        // so it leaves out names they claimed; a name listed twice in the input enters it twice.
        var leftovers = new Queue<string>(
            revitDimensionNames.Where(name => !used.Contains(name)));

        // The loop stops when the leftovers run out, leaving later unassigned axes null, and
        // surplus dimensions after the last gap stay unused.
        for (var i = 0; i < picked.Length && leftovers.Count > 0; i++)
        {
            if (picked[i] is not null)
            {
                continue;
            }

            var takenName = leftovers.Dequeue();
            picked[i] = takenName;
            used.Add(takenName);
        }
    }

    private static string? FindFreeDimension(
        IReadOnlyList<string> revitDimensionNames,
        string wantedName,
        HashSet<string> used)
    {
        // Returns the first free dimension equal to the wanted name ignoring case, keeping the
        // dimension's own spelling rather than the wanted name, or null when none is free.
        return revitDimensionNames.FirstOrDefault(name =>
            !used.Contains(name) &&
            string.Equals(name, wantedName, StringComparison.OrdinalIgnoreCase));
    }
}
