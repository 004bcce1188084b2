/*
 * Declares a parameterless callback delegate that triggers an action.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace App.Importing
{
    internal delegate void TriggerCallback();
}
