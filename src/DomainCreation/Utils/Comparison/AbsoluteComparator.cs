/*
 * Compares plain numbers with a fixed absolute tolerance, so for any two non-NaN values exactly
 * one of IsEqual, IsLessThan and IsGreaterThan holds.
 */
namespace RevitApiDLL.DomainCreation.Utils.Comparison;

using System;

/// <summary>
/// Comparator for linear domains (length, height, etc.)
/// </summary>
public sealed class AbsoluteComparator(double tolerance) : IComparator
{
    public double Tolerance { get; } = tolerance;

    public bool IsZero(double value)
        => IsEqual(value, 0.0);

    public bool IsEqual(double a, double b)
        => Math.Abs(a - b) <= Tolerance;

    /// <summary>
    /// With tolerance 0.1, comparing 1.0 to 1.05 counts as equal, not less.
    /// </summary>
    public bool IsLessThan(double a, double b)
        => a < b - Tolerance;

    public bool IsGreaterThan(double a, double b)
        => a > b + Tolerance;
}
