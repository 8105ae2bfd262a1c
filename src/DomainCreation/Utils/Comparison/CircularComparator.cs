/*
 * Compares values on a wrap-around scale by folding their difference into one period centred on
 * zero, then applying the tolerance to that difference.
 */
namespace RevitApiDLL.DomainCreation.Utils.Comparison;

using System;

/// <summary>
/// Comparator for circular domains (angles).
/// </summary>
public class CircularComparator : IComparator
{
    private readonly double period;

    public double Tolerance { get; }
    public CircularComparator(double tolerance, double period)
    {
        Tolerance = tolerance;
        this.period = period;
    }

    public bool IsZero(double value)
        => IsEqual(value, 0.0);

    public bool IsEqual(double a, double b)
    {
        // With period 360 and tolerance 0.01, the values 0.005 and 359.999 differ by -359.994,
        // which folds to 0.006, so they count as equal.
        var delta = Normalize(a - b);
        return Math.Abs(delta) <= Tolerance;
    }

    public bool IsGreaterThan(double a, double b)
        => Normalize(a - b) > Tolerance;

    /// <summary>
    /// Less means the short way round goes backwards: for 359 against 1, the difference 358 folds
    /// to -2, so 359 is less than 1.
    /// </summary>
    public bool IsLessThan(double a, double b)
        => Normalize(a - b) < -Tolerance;

    private double Normalize(double delta)
    {
        // bring to [-period/2, +period/2]
        delta %= period;

        // C# % keeps the dividend's sign, so delta lies in (-period, period) before these two
        // folds. A difference of exactly half a period keeps its sign.
        if (delta > period / 2) delta -= period;
        if (delta < -period / 2) delta += period;

        return delta;
    }
}
