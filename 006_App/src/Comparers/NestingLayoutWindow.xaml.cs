using System.Windows;
using System.Windows.Controls;
using AtlasManaged;
using GlobalStatic;

namespace Comparers
{
    internal delegate void SheetPartSelectedHandler(LayeredSheet selectedSheet, LayeredGeometry partSelected);

    /// <summary>
    /// Unset is -1, so a default zero value means Unselected, not Unset.
    /// </summary>
    public enum ImportOption
    {
        Unset = -1,
        Unselected = 0,
        Selected = 1,
        Partial = 2
    }
}
