using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Timers;
using ControlsAdvanced;
using System.Linq.Dynamic.Core;
using GlobalStatic;
using Janus;
using Microsoft.Win32;
using System.Windows.Threading;

namespace Resources
{
    internal delegate void CurrentSheetsCallback(List<AtlasManaged.LayeredSheet> currentSheets);

    /// <summary>
    /// Reports state, elapsed time and messages, accepts nesting settings through Configure, and
    /// can be started or cancelled. TryGetMessages follows the Try pattern.
    /// </summary>
    public interface ILicense
    {
        CnsPartRotation.LicenseLevel GetState();

        void Start();

        bool TryGetMessages(out string[] messages);

        TimeSpan GetElapsed();

        string GetName();

        void Configure(DxfConversion.NestingSettings settings);

        bool IsReady();

        bool IsRunning();

        bool CanCancel();

        string GetDescription();

        void Cancel();

        bool IsPaused();
    }

    public interface IThirdPartyModel
    {
        void ApplyLayerColors(List<Import.LayerColorItem> layerColors);
    }
}
