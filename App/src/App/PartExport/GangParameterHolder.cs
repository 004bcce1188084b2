/*
 * Declares a nest mode enum and a disposable view contract that returns a UIElement.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using static System.Windows.ResizeMode;

namespace App.PartExport
{
    internal enum NestMode
    {
        Standard = 0,
        Compact = 1,
        Expanded = 2,
        /// <summary>
        /// Normal and FillSheet reuse the values 0 and 1 of Standard and Compact.
        /// </summary>
        Normal = Standard,
        FillSheet = Compact
    }

    internal interface IDisposableViewControl : IDisposable
    {
        UIElement GetView();
    }
}
