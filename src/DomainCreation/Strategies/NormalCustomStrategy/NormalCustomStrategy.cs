using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using RevitApiDLL.DomainCreation.Configuration;
using RevitApiDLL.DomainCreation.Data;
using RevitApiDLL.DomainCreation.Infrastructure.Resolvers;
using RevitApiDLL.DomainCreation.Infrastructure.Transactions;
using RevitApiDLL.DomainCreation.Strategies.Abstractions;

namespace RevitApiDLL.DomainCreation.Strategies.NormalCustomStrategy;

/// <summary>
/// Orchestrator strategy that creates a Revit family instance for standard domain slabs.
/// Acts as the entry point for the custom geometry creation pipeline.
/// </summary>
/// <remarks>
/// <para>
/// This strategy implements the <see cref="IDomainCreatorStrategy"/> interface and coordinates multiple
/// services to transform domain boundary data into a Revit family instance.
/// </para>
/// <list type="number">
/// <item>
/// <description>
/// <b>Geometry Resolution:</b> Employs <see cref="IDomainFamilyGeometryResolver"/> to resolve the family geometry of the domain.
/// </description>
/// </item>
/// <item>
/// <description>
/// <b>Registry:</b> Uses <see cref="ICustomDomainFamilyRegistry"/> to look up or create the <see cref="FamilySymbol"/> for the geometry.
/// </description>
/// </item>
/// <item>
/// <description>
/// <b>Material:</b> Employs <see cref="IMaterialResolver"/> to resolve the material, which is written to the parameter configured via <see cref="DomainFamilyTemplateConfiguration"/>.
/// </description>
/// </item>
/// <item>
/// <description>
/// <b>Instance Placement:</b> Resolves the level and offset via <see cref="ILevelResolver"/> and places a <see cref="FamilyInstance"/>
/// using <see cref="StructuralType.Footing"/>.
/// </description>
/// </item>
/// </list>
/// </remarks>
public sealed class NormalCustomStrategy : IDomainCreatorStrategy
{
  private readonly ICustomDomainFamilyRegistry familyRegistry;
  private readonly IDomainFamilyGeometryResolver geometryResolver;
  private readonly ILevelResolver levelResolver;
  private readonly IMaterialResolver materialResolver;
  private readonly DomainFamilyTemplateConfiguration templateConfig;

  public NormalCustomStrategy(
    ICustomDomainFamilyRegistry familyRegistry,
    IDomainFamilyGeometryResolver geometryResolver,
    ILevelResolver levelResolver,
    IMaterialResolver materialResolver,
    DomainFamilyTemplateConfiguration templateConfig)
  {
    // Null dependencies are rejected here, so Execute never checks them.
    this.familyRegistry = familyRegistry ?? throw new ArgumentNullException(nameof(familyRegistry));
    this.geometryResolver = geometryResolver ?? throw new ArgumentNullException(nameof(geometryResolver));
    this.levelResolver = levelResolver ?? throw new ArgumentNullException(nameof(levelResolver));
    this.materialResolver = materialResolver ?? throw new ArgumentNullException(nameof(materialResolver));
    this.templateConfig = templateConfig ?? throw new ArgumentNullException(nameof(templateConfig));
  }

  public string Name => nameof(NormalCustomStrategy);

  public StrategyTier Tier => StrategyTier.Custom;

  public ElementCreationTarget CreationTarget => ElementCreationTarget.Unrestricted;

  public bool CanHandle(DomainData data) => data.Type == DomainType.Normal;

  public Element Execute(IRevitWorkflowContext ctx, DomainData data)
  {
    // The guard stops a direct call from producing an element for a domain type this strategy does
    // not handle.
    if (!CanHandle(data))
    {
      throw new InvalidOperationException($"{Name} cannot handle the given data. Selector should have filtered this out.");
    }

    // Geometry, level, material and symbol are resolved before the placement transaction; only
    // placement and parameter setting run inside it.
    var geometry = geometryResolver.Resolve(data);
    // The placement origin's global Z is used only to pick the level and offset; the Z itself is
    // not used for placement.
    var (level, offsetFromLevel) = levelResolver.GetLevelAndOffsetFor(geometry.PlacementOrigin.Z);
    var material = materialResolver.Resolve(data.MaterialIndex);
    var symbol = familyRegistry.FindOrCreateSymbol(ctx, geometry);

    return PlaceAndConfigureInstance(
          ctx,
          symbol,
          geometry.PlacementOrigin,
          level,
          offsetFromLevel,
          material);
  }

  private Element PlaceAndConfigureInstance(
    IRevitWorkflowContext ctx,
    FamilySymbol symbol,
    XYZ instanceGlobalPlacementPoint,
    Level level,
    double offsetFromLevel,
    Material material)
  {
    // Z carries the offset from the level instead of the global elevation, because the instance is
    // placed on that level.
    var levelCorrectedPlacementPoint = new XYZ(instanceGlobalPlacementPoint.X, instanceGlobalPlacementPoint.Y, offsetFromLevel);

    return ctx.Execute<Element>("Place and Configure Domain Instance", writeCtx =>
    {
      var doc = ctx.Document;

      var instance = doc.Create.NewFamilyInstance(
          levelCorrectedPlacementPoint,
          symbol,
          level,
          StructuralType.Footing);

      var materialParam = instance.LookupParameter(templateConfig.MaterialParameterName);

      // A missing or read-only material parameter throws instead of leaving the instance with its
      // default material; the instance has already been created at this point.
      if (materialParam == null || materialParam.IsReadOnly)
      {
        throw new ArgumentException(
                  $"Parameter '{templateConfig.MaterialParameterName}' was not found on the placed instance or is read-only.",
                  templateConfig.MaterialParameterName);
      }

      materialParam.Set(material.Id);

      return instance;
    });
  }
}
