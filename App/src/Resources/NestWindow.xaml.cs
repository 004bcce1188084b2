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
    /// Reports the licence level, evaluation period and messages, accepts nesting settings through
    /// ApplyJob, and can be reset or released. TryGetMessages follows the Try pattern.
    /// </summary>
    public interface ILicense
    {
        CnsPartRotation.LicenseLevel GetLicenseLevel();

        void Reset();

        bool TryGetMessages(out string[] messages);

        TimeSpan GetEvaluationPeriod();

        string GetLicensee();

        void ApplyJob(DxfConversion.NestingSettings settings);

        bool CheckLicense();

        bool IsEvaluation();

        bool IsExpired();

        string GetRegistrationId();

        void Release();

        bool RequiresSerial();

        bool Deactivate(out string[] codes);

        void RenewSubscription();
    }

    public interface IThirdPartyModel
    {
        void ApplyLayerColors(List<Import.LayerColorItem> layerColors);
    }
}
