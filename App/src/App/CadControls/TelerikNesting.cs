/*
 * Declares the delegate that passes on a newly produced nesting Result.
 */
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using AtlasManaged;
using Telerik.WinControls.UI;

namespace App.CadControls
{
    public delegate void NewResultHandler(Result newResult);
}
