/*
 * Plain mutable holder of export settings: two indices, a tolerance and six flags, defaulting to
 * zero or false.
 */
namespace App.Editing
{
    internal sealed class ExportOptions
    {
        internal int FirstIndex;

        internal int SecondIndex;

        internal double Tolerance;

        internal bool IsOption1;

        internal bool IsOption2;

        internal bool IsOption3;

        internal bool IsOption4;

        internal bool IsOption5;

        internal bool IsOption6;
    }
}
