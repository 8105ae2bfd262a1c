namespace RevitApiDLL.DomainCreation.Strategies.NormalCustomStrategy;

using Autodesk.Revit.DB;

/// <summary>
/// Immutable snapshot of all geometric and transform properties required to construct a parametric domain family solid.
/// </summary>
public sealed record DomainFamilyGeometry
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DomainFamilyGeometry"/> class.
    /// </summary>
    /// <param name="boundaryLocal">The outer boundary contour loop of the domain, transformed to the local plane space.</param>
    /// <param name="holesLocal">A read-only collection of interior hole contour loops, transformed to the local plane space.</param>
    /// <param name="midsurfacePlaneLocal">The eccentricity-offset mid-surface plane of the generated solid.</param>
    /// <param name="topPlaneLocal">The finalized top plane boundary of the solid after combining eccentricity offsets.</param>
    /// <param name="bottomPlaneLocal">The finalized bottom plane boundary of the solid after combining eccentricity offsets.</param>
    /// <param name="placementOrigin">The global translation insertion point for the placed parametric family instance.</param>
    public DomainFamilyGeometry(
        CurveLoop boundaryLocal,
        IReadOnlyList<CurveLoop> holesLocal,
        Plane midsurfacePlaneLocal,
        Plane topPlaneLocal,
        Plane bottomPlaneLocal,
        XYZ placementOrigin)
    {
        // No argument is checked here. The fingerprint treats null holes and null planes as
        // absent.
        this.BoundaryLocal = boundaryLocal;
        this.HolesLocal = holesLocal;
        this.MidsurfacePlaneLocal = midsurfacePlaneLocal;
        this.TopPlaneLocal = topPlaneLocal;
        this.BottomPlaneLocal = bottomPlaneLocal;
        // PlacementOrigin is not part of the fingerprint, so identical shapes at different
        // positions share one family.
        this.PlacementOrigin = placementOrigin;
    }

    /// <summary>
    /// Gets the outer boundary contour loop of the domain geometry defined in local coordinates.
    /// </summary>
    public CurveLoop BoundaryLocal { get; }

    /// <summary>
    /// Gets the collection of interior hole contour loops defined in local coordinates.
    /// </summary>
    public IReadOnlyList<CurveLoop> HolesLocal { get; }

    /// <summary>
    /// Gets the localized eccentricity-adjusted mid-surface plane.
    /// </summary>
    public Plane MidsurfacePlaneLocal { get; }

    /// <summary>
    /// Gets the computed top thickness boundary plane.
    /// </summary>
    public Plane TopPlaneLocal { get; }

    /// <summary>
    /// Gets the computed bottom thickness boundary plane.
    /// </summary>
    public Plane BottomPlaneLocal { get; }

    /// <summary>
    /// Gets the transformed insertion point (origin) corresponding to the domain's local coordinate system.
    /// </summary>
    public XYZ PlacementOrigin { get; }
}
