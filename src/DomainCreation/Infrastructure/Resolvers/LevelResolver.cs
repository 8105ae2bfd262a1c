using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Exceptions;

namespace RevitApiDLL.DomainCreation.Infrastructure.Resolvers;

/// <summary>
/// Default <see cref="ILevelResolver"/> implementation. Loads the document's
/// levels lazily and offers the highest level below a given elevation plus
/// the remainder as an offset.
/// </summary>
public sealed class LevelResolver : ILevelResolver
{
    private readonly Document doc;
    /// <summary>
    /// Levels are queried once, on the first lookup, and cached for this resolver's lifetime.
    /// Levels created afterwards are not seen.
    /// </summary>
    private readonly Lazy<List<Level>> sortedLevels;

    public LevelResolver(Document doc)
    {
        this.doc = doc;
        this.sortedLevels = new Lazy<List<Level>>(LoadSortedLevels);
    }

    /// <inheritdoc/>
    public (Level Level, double Offset) GetLevelAndOffsetFor(double zElevation)
    {
        List<Level> ordered = sortedLevels.Value;
        if (ordered.Count == 0)
        {
            throw new MissingProjectDataException("No Level found in document.", nameof(LevelResolver));
        }

        // Highest level whose elevation is <= z. Fall back to the lowest available
        // level when z is below every level (offset will be negative or zero).
        Level? level = ordered.LastOrDefault(l => l.Elevation <= zElevation + 0.001)
            ?? ordered.First();

        // Example: with levels at 0 and 10 ft, z = 12.5 gives the 10 ft level with offset 2.5. z =
        // 9.9995 still picks 10 ft through the 0.001 ft tolerance, with offset -0.0005.
        double offset = zElevation - level.Elevation;
        return (level, offset);
    }

    private List<Level> LoadSortedLevels()
    {
        return new FilteredElementCollector(doc)
            .OfClass(typeof(Level))
            .Cast<Level>()
            .OrderBy(l => l.Elevation)
            .ToList();
    }
}
