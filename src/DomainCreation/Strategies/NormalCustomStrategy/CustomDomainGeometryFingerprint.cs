namespace RevitApiDLL.DomainCreation.Strategies.NormalCustomStrategy;

using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Autodesk.Revit.DB;


/// <inheritdoc/>
public sealed class CustomDomainGeometryFingerprint : IDomainGeometryFingerprint
{
    /// <summary>
    /// Coordinates are rounded to 4 decimals, so 1.23449 and 1.23454 both serialize as 1.2345 and
    /// give the same fingerprint.
    /// </summary>
    private const int Precision = 4;

    /// <summary>
    /// Computes a fingerprint by generating a SHA256 hash of the scaled and rounded geometry properties.
    /// </summary>
    /// <param name="geometry">The geometry to fingerprint.</param>
    /// <returns>
    /// A hexadecimal string representation of the truncated 12-character hash.
    /// </returns>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="geometry"/> is <see langword="null"/>.</exception>
    public string Compute(DomainFamilyGeometry geometry)
    {
        ArgumentNullException.ThrowIfNull(geometry);

        var sb = new StringBuilder();

        AppendCurveLoop(sb, "B", geometry.BoundaryLocal);

        if (geometry.HolesLocal is not null)
        {
            // Holes are sorted by their serialized text so that their input order does not change
            // the fingerprint. The index written is the sorted position.
            var serializedHoles = geometry.HolesLocal
                .Select(this.SerializeCurveLoop)
                .OrderBy(s => s, StringComparer.Ordinal)
                .ToList();

            for (int i = 0; i < serializedHoles.Count; i++)
            {
                sb.Append("H").Append(i).Append(":").Append(serializedHoles[i]).Append(";");
            }
        }

        AppendPlane(sb, "M", geometry.MidsurfacePlaneLocal);
        AppendPlane(sb, "T", geometry.TopPlaneLocal);
        AppendPlane(sb, "Bo", geometry.BottomPlaneLocal);

        using var sha256 = SHA256.Create();
        var hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));

        // Only the first 12 hex characters (48 bits) are kept. Two different geometries that
        // collide here would share one family.
        return Convert.ToHexString(hashBytes)[..12];
    }

    private void AppendCurveLoop(StringBuilder sb, string tag, CurveLoop? loop)
    {
        if (loop is not null)
        {
            sb.Append(tag).Append(":").Append(this.SerializeCurveLoop(loop)).Append(";");
        }
    }

    /// <summary>
    /// Serializes a curve loop while canonicalizing its cyclic starting point,
    /// so that the result does not depend on which curve the loop starts with.
    /// </summary>
    private string SerializeCurveLoop(CurveLoop loop)
    {
        // The curve type and its normalized midpoint are included so that, for example, an arc and
        // a line with the same endpoints serialize differently.
        var curves = loop.Select(c =>
        {
            string type = c.GetType().Name;
            string p0 = this.Pt(c.GetEndPoint(0));
            string mid = this.Pt(c.Evaluate(0.5, normalized: true));
            string p1 = this.Pt(c.GetEndPoint(1));
            return $"{type}[{p0}|{mid}|{p1}]";
        }).ToList();

        if (curves.Count == 0)
        {
            // An empty loop serializes as an empty string, but its tag is still appended.
            return string.Empty;
        }

        string reference = string.Join("~", curves);

        // The lexicographically smallest rotation is kept as the canonical form. The traversal
        // direction is not normalized, so a reversed loop gives a different string.
        for (int i = 0; i < curves.Count; i++)
        {
            string cyclicForward = string.Join("~", curves.Skip(i).Concat(curves.Take(i)));

            if (string.CompareOrdinal(cyclicForward, reference) < 0)
            {
                reference = cyclicForward;
            }
        }

        return reference;
    }

    private void AppendPlane(StringBuilder sb, string tag, Plane? plane)
    {
        if (plane is not null)
        {
            sb.Append(tag).Append(":N=").Append(this.Pt(plane.Normal))
              .Append(",O=").Append(this.Pt(plane.Origin)).Append(";");
        }
    }

    private string Pt(XYZ p)
    {
        // Invariant culture keeps '.' as the decimal separator on any machine, which keeps
        // fingerprints stable across locales.
        return string.Format(
            CultureInfo.InvariantCulture,
            "{0},{1},{2}",
            this.R(p.X),
            this.R(p.Y),
            this.R(p.Z));
    }

    private double R(double v)
    {
        return Math.Round(v, Precision);
    }
}
