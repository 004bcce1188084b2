/*
 * Holds two mutable doubles in a class, so code sharing one instance sees any change made through
 * First or Second.
 */
namespace App.Geometry.Proximity;

internal sealed class DoublePair
{
    private double firstValue;
    private double secondValue;

    public double First
    {
        get
        {
            return firstValue;
        }
        set
        {
            firstValue = value;
        }
    }

    public double Second
    {
        get
        {
            return secondValue;
        }
        set
        {
            secondValue = value;
        }
    }

    /// <summary>
    /// Sets the values through the properties, which write the backing fields with no checks.
    /// </summary>
    internal DoublePair(double first, double second)
    {
        First = first;
        Second = second;
    }
}
