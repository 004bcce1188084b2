/*
 * Holds angle constants in radians, with 3π/2 written as a literal, and a parameterless delegate
 * that signals that nesting stopped.
 */
using System;

namespace AngleSelection
{
    internal static class AngleConstants
    {
        public const double TwoPi = (System.Math.PI * 2);

        public const double ThreeHalvesPi = 4.71238898038469;

        public const double HalfPi = System.Math.PI / 2;
    }

    public delegate void NestingStoppedHandler();

}
