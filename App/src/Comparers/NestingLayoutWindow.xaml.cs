/*
 * Declares a callback for a selected sheet and part, and an import option enum whose names
 * collapse onto four values.
 */
using System.Windows;
using System.Windows.Controls;
using AtlasManaged;
using GlobalStatic;

namespace Comparers
{
    internal delegate void SheetPartSelectedHandler(LayeredSheet selectedSheet, LayeredGeometry partSelected);

    public enum ImportOption
    {
        /// <summary>
        /// Unset alone is -1; every other name falls into one of three groups sharing 0, 1 or 2, so
        /// names in the same group compare equal.
        /// </summary>
        Unset = -1,
        Unselected = 0,
        None = 0,
        Ignore = 0,
        Cut = 1,
        Profile = 1,
        Boundary = 1,
        Normal = 1,
        AdditionalLayer = 2,
        Detail = 2,
        Selected = 2,
        Partial = 2
    }
}
