/*
 * Provides tolerance tests for raw floating-point results, using an epsilon of 1e-10.
 */
using Autodesk.Revit.DB;
using System;
using System.Linq;

namespace RevitApiDLL.DomainCreation.Utils.Comparison;

public static class Numerical
{
    private const double Epsilon = 1e-10;

    public static bool IsZero(double value) => Math.Abs(value) <= Epsilon;

    public static bool AreEqual(double a, double b)
    {
        // The exact check lets equal infinities match, where a - b would give NaN.
        if (a == b) return true;

        // Scale tolerance by magnitude of numbers, avoiding too tight/loose Epsilon
        double tolerance = Epsilon * Math.Max(Math.Max(Math.Abs(a), Math.Abs(b)), 1);
        // The tolerance is 1e-10 times the larger magnitude, floored at 1: for 1e6 it is 1e-4, and
        // for values under 1 it stays 1e-10.
        return Math.Abs(a - b) <= tolerance;
    }
}
