/*
 * Maps a z elevation to a Revit Level plus an offset from that level.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL.DomainCreation.Infrastructure.Resolvers;

public interface ILevelResolver
{
    (Level Level, double Offset) GetLevelAndOffsetFor(double zElevation);
}
