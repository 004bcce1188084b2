/*
 * Declares a callback that receives a tolerance value and a handler that receives a new status
 * string.
 */
using System.Windows;
using System.Windows.Forms;
using AtlasManaged;
using Janus.Windows.GridEX;

namespace Transforms
{
    internal delegate void ToleranceCallback(double tolerance);

    public delegate void StatusChangedHandler(string newStatus);

}
