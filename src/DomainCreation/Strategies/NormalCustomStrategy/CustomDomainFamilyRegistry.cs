/*
 * Maps a domain's local geometry to a family symbol in the project by hashing the geometry into a
 * fingerprint and reusing a symbol when one already exists. FindOrCreateSymbol first checks an
 * in-memory cache, then searches the project for a family named after the fingerprint. Only if
 * both miss does it build a solid, write it into a new family document made from the configured
 * template, load that family into the project and rename it. The cache lasts as long as the
 * registry instance, and the fingerprint-based family name is what lets a symbol be found again
 * once the cache is empty.
 */
namespace RevitApiDLL.DomainCreation.Strategies.NormalCustomStrategy;

using Autodesk.Revit.DB;
using Infrastructure.Transactions;
using RevitApiDLL.DomainCreation.Configuration;
using RevitApiDLL.DomainCreation.Exceptions;

/// <inheritdoc/>
public sealed class CustomDomainFamilyRegistry : ICustomDomainFamilyRegistry
{
    /// <summary>
    /// Prefixed to the fingerprint to form both the family and symbol names; a fingerprint of
    /// 0123456789AB gives the name AxisVMDomain_0123456789AB.
    /// </summary>
    private const string FamilyNamePrefix = "AxisVMDomain_";

    /// <summary>
    /// Runs transactions on the temporary family document; edits to the project document go through
    /// the workflow context passed to FindOrCreateSymbol instead.
    /// </summary>
    private readonly ITransactionRunner standaloneRunner;
    private readonly IDomainGeometryFingerprint fingerprinter;
    private readonly ISolidBuilder solidBuilder;
    private readonly DomainFamilyTemplateConfiguration templateConfig;
    /// <summary>
    /// Maps fingerprint to symbol with exact, case-sensitive keys; entries are added on both
    /// project hits and new creations and are never removed.
    /// </summary>
    private readonly Dictionary<string, FamilySymbol> cache = new(StringComparer.Ordinal);

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomDomainFamilyRegistry"/> class.
    /// </summary>
    /// <param name="standaloneRunner">The transaction runner instance for standalone document operations.</param>
    /// <param name="fingerprinter">The computation engine that generates unique fingerprint hashes from domain geometry.</param>
    /// <param name="solidBuilder">The low-level utility that constructs and sweeps solid geometry based on thickness.</param>
    /// <param name="templateConfig">The configuration containing paths and properties for the family template file.</param>
    /// <exception cref="ArgumentNullException">
    /// Thrown if any required dependency or input configuration parameter is null.
    /// </exception>
    public CustomDomainFamilyRegistry(
        ITransactionRunner standaloneRunner,
        IDomainGeometryFingerprint fingerprinter,
        ISolidBuilder solidBuilder,
        DomainFamilyTemplateConfiguration templateConfig)
    {
        this.standaloneRunner = standaloneRunner
            ?? throw new ArgumentNullException(nameof(standaloneRunner));
        this.fingerprinter = fingerprinter
            ?? throw new ArgumentNullException(nameof(fingerprinter));
        this.solidBuilder = solidBuilder
            ?? throw new ArgumentNullException(nameof(solidBuilder));
        this.templateConfig = templateConfig
            ?? throw new ArgumentNullException(nameof(templateConfig));
    }

    /// <summary>
    /// Returns the family symbol matching the given local domain geometry, reusing a cached or
    /// already loaded family where possible and otherwise creating and loading a new one.
    /// </summary>
    /// <param name="ctx">The Revit transaction context for the project document.</param>
    /// <param name="geometry">Plane-local boundary of the domain.</param>
    /// <returns>The matching <see cref="FamilySymbol"/> object.</returns>
    /// <exception cref="ArgumentNullException">
    /// Thrown if <paramref name="ctx"/> or <paramref name="geometry"/> is <see langword="null"/>.
    /// </exception>
    public FamilySymbol FindOrCreateSymbol(IRevitWorkflowContext ctx, DomainFamilyGeometry geometry)
    {
        ArgumentNullException.ThrowIfNull(ctx);
        ArgumentNullException.ThrowIfNull(geometry);

        // The fingerprint is computed first because it keys both the cache and the family name, so
        // geometries with equal fingerprints share one symbol.
        var fingerprint = this.fingerprinter.Compute(geometry);
        var familyName = FamilyNamePrefix + fingerprint;

        if (this.cache.TryGetValue(fingerprint, out var cachedSymbol))
        {
            return cachedSymbol;
        }

        // A cache miss can still hit the project, for example when a family loaded by an earlier
        // registry instance is present; caching that symbol means the collector query runs once
        // per fingerprint.
        var docSymbol = this.TryFindSymbolInProject(ctx.Document, familyName);
        if (docSymbol is not null)
        {
            this.cache[fingerprint] = docSymbol;
            return docSymbol;
        }

        var newSymbol = this.CreateAndLoadFamily(ctx, geometry, familyName);
        this.cache[fingerprint] = newSymbol;

        return newSymbol;
    }

    private FamilySymbol? TryFindSymbolInProject(Document doc, string familyName)
    {
        // The name match ignores case, unlike the cache lookup, and the first matching family
        // wins.
        var family = new FilteredElementCollector(doc)
            .OfClass(typeof(Family))
            .Cast<Family>()
            .FirstOrDefault(f => string.Equals(f.Name, familyName, StringComparison.OrdinalIgnoreCase));

        if (family is null)
        {
            return null;
        }

        // Only the first symbol of the family is used; a family with no symbols, or one whose id
        // does not resolve to a FamilySymbol, counts as not found, so the caller creates a new
        // family.
        var symbolId = family.GetFamilySymbolIds().FirstOrDefault();
        return symbolId is null ? null : doc.GetElement(symbolId) as FamilySymbol;
    }

    private FamilySymbol CreateAndLoadFamily(
        IRevitWorkflowContext ctx,
        DomainFamilyGeometry geometry,
        string familyName)
    {
        var baseSolid = this.solidBuilder.CreateSolid(geometry);
        // The family document is created in the same application as the project, from the template
        // file named in the configuration.
        var familyDoc = ctx.Document.Application
            .NewFamilyDocument(this.templateConfig.TemplatePath);

        // The finally block closes the family document without saving, whether injection and
        // loading succeed or throw, so no temporary family document stays open.
        try
        {
            this.InjectSolidIntoFamily(familyDoc, baseSolid);
            return this.LoadAndRenameSymbol(ctx, familyDoc, familyName);
        }
        finally
        {
            familyDoc.Close(saveModified: false);
        }
    }

    private FreeFormElement InjectSolidIntoFamily(Document familyDoc, Solid solid)
    {
        // Runs in a standalone transaction on the family document and returns the created element.
        return this.standaloneRunner.Execute(
            familyDoc,
            "Create FreeFormElement",
            writeCtx =>
            {
                var element = FreeFormElement.Create(familyDoc, solid);

                var materialParam = familyDoc.FamilyManager
                    .get_Parameter(this.templateConfig.MaterialParameterName);

                var revitMaterialParam = element.get_Parameter(
                    BuiltInParameter.MATERIAL_ID_PARAM);

                // Both parameters are fetched before any check. A template lacking the configured
                // family parameter raises ArgumentException; a missing or non-associable element
                // material parameter raises InvalidOperationException.
                if (materialParam is null)
                {
                    throw new ArgumentException(
                        $"Family parameter '{this.templateConfig.MaterialParameterName}' was not found in the " +
                        $"family document. Verify that the template at '{this.templateConfig.TemplatePath}' defines it.",
                        nameof(this.templateConfig.MaterialParameterName));
                }

                if (revitMaterialParam is null)
                {
                    throw new InvalidOperationException(
                        $"Built-in 'MATERIAL_ID_PARAM' could not be found on the newly created FreeFormElement.");
                }

                if (!familyDoc.FamilyManager.CanElementParameterBeAssociated(revitMaterialParam))
                {
                    throw new InvalidOperationException(
                        $"The element material parameter cannot be associated with '{this.templateConfig.MaterialParameterName}'.");
                }

                // Linking the element's material to the family parameter lets the material be
                // driven by that family parameter instead of being fixed on the element.
                familyDoc.FamilyManager
                    .AssociateElementParameterToFamilyParameter(revitMaterialParam, materialParam);

                return element;
            });
    }

    private FamilySymbol LoadAndRenameSymbol(IRevitWorkflowContext ctx, Document familyDoc, string familyName)
    {
        // LoadFamily copies the family into the project document; the loaded family keeps its
        // template-derived name until the rename below.
        var loadedFamily = familyDoc.LoadFamily(ctx.Document);

        var loadedSymbolId = loadedFamily.GetFamilySymbolIds().FirstOrDefault()
            ?? throw new MissingProjectDataException(
                $"Family \"{loadedFamily.Name}\" was loaded but contains no symbols.",
                nameof(CustomDomainFamilyRegistry),
                null);

        var symbol = ctx.Document.GetElement(loadedSymbolId) as FamilySymbol
            ?? throw new MissingProjectDataException(
                $"SymbolId \"{loadedSymbolId}\" was found but could not be retrieved as a FamilySymbol.",
                nameof(CustomDomainFamilyRegistry),
                null);

        // The rename runs in a project transaction through ctx, so the family and its first symbol
        // both take the fingerprint name that TryFindSymbolInProject searches for.
        return ctx.Execute<FamilySymbol>(
            "Rename and Activate Domain Family Symbol",
            (IRevitWriteContext writeCtx) =>
            {
                loadedFamily.Name = familyName;
                symbol.Name = familyName;

                // Revit requires a symbol to be active before instances of it are placed;
                // activation is skipped when the symbol is already active.
                if (!symbol.IsActive)
                {
                    symbol.Activate();
                }

                return symbol;
            });
    }
}
