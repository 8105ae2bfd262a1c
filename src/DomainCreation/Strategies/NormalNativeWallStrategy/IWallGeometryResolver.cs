/*
 * Derives WallGeometry from DomainData for native wall creation.
 */
using RevitApiDLL.DomainCreation.Data;

namespace RevitApiDLL.DomainCreation.Strategies.NormalNativeWallStrategy;

public interface IWallGeometryResolver
{
    WallGeometry Resolve(DomainData data);
}
