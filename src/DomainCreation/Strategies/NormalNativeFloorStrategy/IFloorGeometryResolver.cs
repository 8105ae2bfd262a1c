/*
 * Derives FloorGeometry from DomainData for native floor creation.
 */
using RevitApiDLL.DomainCreation.Data;

namespace RevitApiDLL.DomainCreation.Strategies.NormalNativeFloorStrategy;

public interface IFloorGeometryResolver
{
    FloorGeometry Resolve(DomainData data);
}
