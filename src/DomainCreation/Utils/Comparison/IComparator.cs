/*
 * Compares doubles against a tolerance, with checks for zero, equality and ordering, and exposes
 * the Tolerance used.
 */
namespace RevitApiDLL.DomainCreation.Utils.Comparison;

public interface IComparator
{
    double Tolerance { get; }

    bool IsZero(double value);
    bool IsEqual(double a, double b);
    bool IsLessThan(double a, double b);
    bool IsGreaterThan(double a, double b);
}
