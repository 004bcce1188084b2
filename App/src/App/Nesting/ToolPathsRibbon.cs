/*
 * Declares the delegate that is notified with a CuttingProcess when one is removed.
 */
using System.Windows;
using System.Windows.Threading;
using AtlasManaged;
using Janus.Windows.GridEX;
using Janus.Windows.Ribbon;

namespace App.Nesting
{
    public delegate void CuttingProcessRemovedHandler(CuttingProcess proc);
}
