/*
 * Declares two callback delegates: one receives a nesting Result and the other receives an angle
 * as a double.
 */
using System.Windows;
using System.Windows.Controls;
using static System.Windows.ResizeMode;

namespace AngleDialogs
{
    internal delegate void ResultCallback(AtlasManaged.Result result);

    internal delegate void AngleChangedHandler(double angle);

}
