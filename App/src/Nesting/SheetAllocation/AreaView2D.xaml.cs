/*
 * Declares callbacks for a selected part and for an error, and a two-state outcome enum in which
 * Clockwise aliases Failed.
 */
using System.Windows;
using System.Windows.Controls;
using AtlasManaged;

namespace Nesting.SheetAllocation
{
    internal delegate void PartSelectedHandler(LayeredGeometry partSelected);

    public delegate void ErrorOccurredHandler(string error);

    internal enum TextDirectionKind
    {
        Failed = 0,
        Succeeded = 1,
        Clockwise = Failed
    }

}
