using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Data.ContourSegment;
using RevitApiDLL.DomainCreation.Utils.Comparison;

namespace RevitApiDLL.DomainCreation.Data;

/// <summary>
/// Holds all data needed to define a domain (floor or wall) in the Revit model.
/// Groups together geometry, orientation, and structural properties.
/// </summary>
public sealed class DomainData
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DomainData"/> class.
    /// </summary>
    /// <param name="type">Classification of the domain (floor or wall), determining how it will be interpreted by Revit during element creation.</param>
    /// <param name="localCoordinateSystem">Orientation and plane of the domain as a 4x4 matrix (3x3 rotation + translation). The local Z-axis defines the domain's normal.</param>
    /// <param name="boundaryContour">Outer boundary of the domain as a sequence of 2D contour segments (lines and cubic B-splines)</param>
    /// <param name="ecc">Eccentricity definition for the domain. Specifies fixed or linear variation of the domain’s position along its normal.</param>
    /// <param name="thick">Thickness definition for the domain. Specifies fixed or linear variation along the normal.</param>
    /// <param name="materialIndex">Material to assign. Refers to a predefined or created material in the Revit document.</param>
    /// <param name="isFoundation">True if this domain is a foundation slab (assigned Foundations category).</param>
    /// <param name="holeContours">
    /// Inner holes punched into the domain, each expressed as a closed contour in the
    /// local 2D frame (same coordinate convention as <paramref name="boundaryContour"/>).
    /// Pass <c>null</c> for domains without openings.
    /// </param>
    public DomainData(
        DomainType type,
        Transform localCoordinateSystem,
        IReadOnlyList<IContourSegment> boundaryContour,
        ThreePointDefinition ecc,
        ThreePointDefinition thick,
        int materialIndex,
        bool isFoundation,
        IReadOnlyList<IReadOnlyList<IContourSegment>>? holeContours)
    {
        // holeContours is not checked because it is optional. Every other reference argument is
        // required.
        ArgumentNullException.ThrowIfNull(localCoordinateSystem);
        ArgumentNullException.ThrowIfNull(boundaryContour);
        ArgumentNullException.ThrowIfNull(ecc);
        ArgumentNullException.ThrowIfNull(thick);

        Type = type;
        LocalCoordinateSystem = localCoordinateSystem;
        BoundaryContour = boundaryContour;
        Eccentricity = ecc;
        Thickness = thick;
        IsFoundation = isFoundation;
        MaterialIndex = materialIndex;
        // A null hole list becomes an empty one, so HoleContours is never null and callers can
        // iterate it without a check.
        HoleContours = holeContours ?? [];
    }

    /// <summary>
    /// Classification of the domain – floor or wall.
    /// Used during Revit element creation to determine which family/type to instantiate, while the rest of DomainData remains geometry- and property-agnostic.
    /// </summary>
    public DomainType Type { get; }

    /// <summary>
    /// Orientation and plane of the domain in 3D space, expressed as a 4×4 transformation matrix:
    /// - Top-left 3×3: rotation (local axes in world coordinates)
    /// - Right column: translation
    /// The local Z-axis defines the domain's normal and is used for offsetting and thickness calculations.
    /// </summary>
    public Transform LocalCoordinateSystem { get; }

    /// <summary>
    /// Outer boundary of the domain, defined as a sequence of 2D contour segments (lines and cubic B-splines).
    /// Used during Revit geometry generation to build the domain outline.
    /// Must form a closed contour with sufficient points (≥1 segments) to be valid.
    /// </summary>
    public IReadOnlyList<IContourSegment> BoundaryContour { get; }

    /// <summary>
    /// Inner hole contours, one entry per hole.
    /// Each hole is itself a closed 2D contour in the same coordinate convention as
    /// <see cref="BoundaryContour"/>. Empty for domains without openings.
    /// </summary>
    public IReadOnlyList<IReadOnlyList<IContourSegment>> HoleContours { get; }

    /// <summary>
    /// Describes how the domain's position shifts along its normal (Z axis).
    /// The eccentricity vary linearly across the domain’s plane.
    /// </summary>
    public ThreePointDefinition Eccentricity { get; }

    /// <summary>
    /// Computed property classifying the domain's eccentricity (none, constant, one-way or two-way).
    /// </summary>
    public EccentricityType EccentricityType
    {
        get
        {
            // Each value is compared with the LengthFeet tolerance, so values that differ by less
            // than it count as zero or as equal.
            bool noEcc1 = Comparators.LengthFeet.IsZero(Eccentricity.Value1);
            bool noEcc2 = Comparators.LengthFeet.IsZero(Eccentricity.Value2);
            bool noEcc3 = Comparators.LengthFeet.IsZero(Eccentricity.Value3);

            // Early return if there is no eccentricity.
            if (noEcc1 & noEcc2 & noEcc3)
            {
                return EccentricityType.NoEccentricity;
            }

            // The zero check must come first. Three zero values are also equal and would otherwise
            // be classified as Constant.
            bool constantEcc1 = Comparators.LengthFeet.IsEqual(Eccentricity.Value1, Eccentricity.Value2);
            bool constantEcc2 = Comparators.LengthFeet.IsEqual(Eccentricity.Value2, Eccentricity.Value3);
            bool constantEcc3 = Comparators.LengthFeet.IsEqual(Eccentricity.Value1, Eccentricity.Value3);

            // Early return if it is constant.
            if (constantEcc1 & constantEcc2)
            {
                return EccentricityType.Constant;
            }

            // Exactly one equal pair gives one-way, and no equal pair gives two-way. Example:
            // (0.1, 0.1, 0.3) ft is one-way; (0.1, 0.2, 0.3) ft is two-way.
            if (constantEcc1 | constantEcc2 | constantEcc3)
            {
                return EccentricityType.OneWayEccentric;
            }

            return EccentricityType.TwoWayEccentric;
        }
    }

    /// <summary>
    /// Describes how the domain's thickness changes along its normal (Z axis).
    /// The domain surfaces may be perpendicular or tapered relative to each other.
    /// </summary>
    public ThreePointDefinition Thickness { get; }

    /// <summary>
    /// Computed property indicating whether the domain is tapered or constant.
    /// </summary>
    public ThicknessType ThicknessType
    {
        get
        {
            // Same rule as EccentricityType but without a zero case, so all-zero thickness reports
            // Constant. Example: (0.5, 0.5, 0.8) ft is one-way tapered.
            bool matches1x2 = Comparators.LengthFeet.IsEqual(Thickness.Value1, Thickness.Value2);
            bool matches2x3 = Comparators.LengthFeet.IsEqual(Thickness.Value2, Thickness.Value3);
            bool matches1x3 = Comparators.LengthFeet.IsEqual(Thickness.Value1, Thickness.Value3);

            // Early return if it is constant.
            if (matches1x2 & matches2x3)
            {
                return ThicknessType.Constant;
            }

            if (matches1x2 | matches2x3 | matches1x3)
            {
                return ThicknessType.OneWayTapered;
            }

            return ThicknessType.TwoWayTapered;
        }
    }

    /// <summary>
    /// Material to assign to the domain (floor slab or wall layer). Currently supports a single material per domain.
    /// </summary>
    public int MaterialIndex { get; }

    /// <summary>
    /// The deviation of the domain's local Z-axis from the world Z-axis, measured in radians.
    /// </summary>
    public double SlopeAngle
    {
        get
        {
            // Normalizing keeps the Z component within [-1, 1], as Math.Acos requires; an
            // unnormalized basis could give NaN.
            XYZ normal = LocalCoordinateSystem.BasisZ.Normalize();

            // Assumes worldZ to be (0, 0, 1)
            double dot = Math.Abs(normal.Z);
            // The absolute value makes up- and down-facing normals equal, so the result lies in
            // [0, π/2]. Example: normal (0, 0, 1) gives 0, (1, 0, 0) gives π/2, and (0, 0.6, 0.8)
            // gives about 0.6435.
            return Math.Acos(dot);
        }
    }

    /// <summary>
    /// True when the domain is a foundation slab; routes the new Floor to the
    /// Revit Foundations category instead of the default Floors category.
    /// Only meaningful when <see cref="Type"/> is <see cref="DomainType.Floor"/>.
    /// </summary>
    public bool IsFoundation { get; }
}
