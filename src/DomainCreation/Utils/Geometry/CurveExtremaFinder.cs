/*
 * Finds the highest and lowest points of a set of lines, arcs and ellipses. Each curve yields
 * candidate points: its endpoints plus, for arcs and ellipses, the interior points where Z stops
 * changing and that lie inside the curve's parameter range. FindZExtrema keeps the candidates with
 * the largest and smallest Z. Any other curve type throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitApiDLL.DomainCreation.Utils.Geometry;

public class CurveExtremaFinder : ICurveExtremaFinder
{
    /// <summary>
    /// Strict comparisons keep the first candidate reached among points with equal Z. An empty
    /// sequence leaves both values null and throws.
    /// </summary>
    public (XYZ Top, XYZ Bottom) FindZExtrema(IEnumerable<Curve> curves)
    {
        XYZ? top = null;
        XYZ? bottom = null;

        foreach (var curve in curves)
        {
            foreach (var p in GetZCandidates(curve))
            {
                if (top == null || p.Z > top.Z)
                    top = p;

                if (bottom == null || p.Z < bottom.Z)
                    bottom = p;
            }
        }

        if (top == null || bottom == null)
            throw new InvalidOperationException("Curve collection is empty.");

        return (top, bottom);
    }

    private IEnumerable<XYZ> GetZCandidates(Curve curve)
        => curve switch
        {
            Line lne => GetLineCandidates(lne),
            Arc arc => GetArcCandidates(arc),
            Ellipse e => GetEllipseCandidates(e),
            _ => throw new NotSupportedException($"Z extrema not implemented for curve type: {curve.GetType().Name}")
        };

    private static IEnumerable<XYZ> GetLineCandidates(Line line)
    {
        yield return line.GetEndPoint(0);
        yield return line.GetEndPoint(1);
    }

    private static IEnumerable<XYZ> GetArcCandidates(Arc arc)
    {
        // endpoints
        yield return arc.GetEndPoint(0);
        yield return arc.GetEndPoint(1);

        // plane axes in world space
        double aZ = arc.XDirection.Z;
        double bZ = arc.YDirection.Z;

        // constant plane → no internal extrema
        if (aZ == 0 && bZ == 0)
            yield break;

        // Along the arc, Z(t) = Center.Z + r(aZ cos t + bZ sin t), whose derivative is zero where
        // tan t = bZ/aZ. So atan2 gives one turning point, and t + π gives the other. For example,
        // with XDirection (1,0,0) and YDirection (0,0,1), aZ is 0, bZ is 1 and tCrit is π/2,
        // giving the top point Center + r·Z.
        double tCrit = Math.Atan2(bZ, aZ);

        double tStart = arc.GetEndParameter(0);
        double tEnd = arc.GetEndParameter(1);

        foreach (var t in CriticalPair(tCrit))
        {
            if (IsInRange(t, tStart, tEnd))
            {
                yield return
                    arc.Center
                    + arc.Radius * Math.Cos(t) * arc.XDirection
                    + arc.Radius * Math.Sin(t) * arc.YDirection;
            }
        }
    }

    private static IEnumerable<XYZ> GetEllipseCandidates(Ellipse ellipse)
    {
        // endpoints
        yield return ellipse.GetEndPoint(0);
        yield return ellipse.GetEndPoint(1);

        // plane-space Z components
        double aZ = ellipse.RadiusX * ellipse.XDirection.Z;
        double bZ = ellipse.RadiusY * ellipse.YDirection.Z;

        // constant plane → no internal extrema
        if (aZ == 0 && bZ == 0)
            yield break;

        double tCrit = Math.Atan2(bZ, aZ);

        double tStart = ellipse.GetEndParameter(0);
        double tEnd = ellipse.GetEndParameter(1);

        foreach (var t in CriticalPair(tCrit))
        {
            if (IsInRange(t, tStart, tEnd))
            {
                yield return
                    ellipse.Center
                    + ellipse.RadiusX * Math.Cos(t) * ellipse.XDirection
                    + ellipse.RadiusY * Math.Sin(t) * ellipse.YDirection;
            }
        }
    }

    private static IEnumerable<double> CriticalPair(double tCrit)
    {
        // return tCrit and tCrit + π
        yield return tCrit;
        yield return tCrit + Math.PI;
    }

    /// <summary>
    /// t is shifted by whole turns to the first value not below tStart, then compared to tEnd. For
    /// example, with tStart 0, tEnd π/2 and t = -π/4, the candidate becomes 7π/4, which is outside
    /// the range.
    /// </summary>
    private static bool IsInRange(double t, double tStart, double tEnd)
    {
        // normalize angle into range [tStart, tStart + 2π)
        double candidate = tStart + Mod2Pi(t - tStart);
        return candidate <= tEnd;
    }

    /// <summary>
    /// C# % keeps the sign of a, so negative values are lifted into [0, 2π).
    /// </summary>
    private static double Mod2Pi(double a)
    {
        a %= 2 * Math.PI;
        if (a < 0) a += 2 * Math.PI;
        return a;
    }
}
