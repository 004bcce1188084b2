/*
 * Runs the nesting session and the actions on its results from the ribbon buttons and timers. The
 * Start click calls StartNesting, which copies currentProblem into latestNestProblem along with
 * the spacing settings. It then runs either a rotation batch runner for the single-part fill modes
 * or a new MercuryEnhanced engine, and starts the elapsed and timeout timers. Engine callbacks are
 * posted through syncContext so that UI updates run on the form's thread. When the timeout fires,
 * nesting stops and ExportLayoutOutputs writes XML, DXF, CSV, report and project outputs. After
 * that it loads the next monitored file from endpointPool, exits the application, or stays open,
 * depending on the mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using AngleChoices;
using AngleDialogs;
using AngleSelection;
using App.CadControls;
using App.Editing;
using App.Editing.Elements;
using App.Geometry.Proximity;
using App.Geometry.References;
using App.Grid;
using App.Nesting;
using App.PartExport;
using App.Resources;
using AtlasManaged;
using CadLayerSelection;
using CnsPartRotation;
using ControlsAdvanced;
using DxfConversion;
using GlobalStatic;
using LorlaNia;
using Nesting.SheetAllocation;
using PartEditing;
using ReportLibrary;
using Settings;
using Telerik.WinControls;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using Transforms;

namespace ControlsEnhanced
{
    public sealed partial class RibbonNestControl : RadRibbonForm, INestingHost
    {
        /// <summary>
        /// Hands the DXF export dialog the Clone() of each part, not the part objects held by
        /// currentProblem.
        /// </summary>
        private void radButtonElementCleanedPartExport_Click(object sender, EventArgs e)
        {
            // With no problem or no parts there is nothing to export, so the click does nothing.
            if (currentProblem == null || currentProblem.Parts.Count == 0)
            {
                return;
            }

            List<ImportedGeometryInfo> exportClones = new List<ImportedGeometryInfo>();
            foreach (ImportedGeometryInfo pt in currentProblem.Parts)
            {
                exportClones.Add(pt.Clone());
            }

            PartListExport.ShowDxfExportDialog(exportClones);
        }

        /// <summary>
        /// Start and Compare are enabled only when partCount and the shape browser's
        /// QuantityForNesting are both above zero. For example, 3 parts with a nesting quantity of
        /// 0 disables both buttons. While the engine is running the buttons are left as they are.
        /// </summary>
        private void UpdateNestButtons(int partCount)
        {
            if (mercuryEnhanced.Running)
            {
                return;
            }

            if (partCount > 0 && shapeBrowser1.QuantityForNesting > 0)
            {
                radButtonElementStart.Enabled = true;
                radButtonElementCompareCNS.Enabled = true;
            }
            else
            {
                radButtonElementStart.Enabled = false;
                radButtonElementCompareCNS.Enabled = false;
            }
        }

        private void RefreshShapes()
        {
            shapeBrowser1.EnsurePreviews();
        }

        private void RefreshSheets(object sender, EventArgs e)
        {
            sheetBrowser1.RefreshBindings();
        }

        private void radButtonElementImportSheet_Click(object sender, EventArgs e)
        {
            sheetBrowser1.ImportSheets();
        }

        private void radButtonElementCreateSheet_Click(object sender, EventArgs e)
        {
            sheetBrowser1.CreateSheets();
        }

        private void radButtonElementEditSheet_Click(object sender, EventArgs e)
        {
            sheetBrowser1.EditSelectedSheet();
        }

        private void radButtonElementRemoveSheet_Click(object sender, EventArgs e)
        {
            sheetBrowser1.DeleteSelectedSheets();
        }

        /// <summary>
        /// With createNewProblem true, both problems are replaced by new instances, and only
        /// currentProblem is bound to the sheet and shape browsers. StartNesting passes false, so
        /// the problem it has just cloned and configured is kept and only the results and views are
        /// cleared.
        /// </summary>
        public void ResetNestSession(bool createNewProblem)
        {
            if (createNewProblem)
            {
                currentProblem = new NestProblem();
                latestNestProblem = new NestProblem();
                sheetBrowser1.NestProblem = currentProblem;
                shapeBrowser1.NestProblem = currentProblem;
                // The tilt angle box is re-enabled only when angle editing is allowed and no
                // nesting XML is loaded.
                if (allowAngleEdit && nestingXml == null && radMaskedEditBoxTiltAngle != null)
                {
                    radMaskedEditBoxTiltAngle.Enabled = true;
                }

                radButtonElementSwitchToStandardGrid.Enabled = true;
                radButtonElementSwitchToDetailedGrid.Enabled = true;
            }

            // Results are cleared in both problems in either mode, while their part and sheet
            // lists stay as they are.
            currentProblem.Results.Clear();
            latestNestProblem.Results.Clear();
            radButtonElementCompareCNS.Enabled = true;
            layout1.CADControl.Scene = null;
            layout1.CADControl.View.ResetView();
            layout1.ResultsBrowser.ResetBrowser();
        }

        private void radButtonElementStart_Click(object sender, EventArgs e)
        {
            // Marks the project as changed before nesting, so the window title is updated at once.
            FileDetails.bProjectChanged = true;
            UpdateWindowTitle();
            if (licenseLevel == LicenseLevel.Basic)
            {
                HighlightButtonBorder(radButtonElementCompareCNS);
            }

            // A maximum from the automation options takes priority. Otherwise a nonzero setting
            // makes the user confirm a value in a dialog. Both branches apply only when
            // allowAngleEdit is set.
            if (automationOptions.MaximumDifferentSheetSizes.HasValue && allowAngleEdit)
            {
                Settings.NestSettings.MaximumDifferentSheetSizes = automationOptions.MaximumDifferentSheetSizes.Value;
            }
            else if (Settings.NestSettings.MaximumDifferentSheetSizes != 0 && allowAngleEdit)
            {
                var form = new MaximumDifferentSheetSizesForm();
                form.ShowDialog();
                Settings.NestSettings.MaximumDifferentSheetSizes = form.GetMaxDifferentSheets();
            }

            StartNesting();
        }

        private void radButtonElementStop_Click(object sender, EventArgs e)
        {
            // Stopping the timeout timer first means it cannot fire later, because its tick would
            // call ExportLayoutOutputs after a manual stop.
            nestTimeoutTimer.Stop();
            StopNesting();
        }

        private void StartNesting()
        {
            // Settings are written to the ini file before the running check, so they are saved
            // even if no new run starts.
            Settings.PersistIni.PersistIniNow();
            // mercuryEnhanced is dereferenced here, so an engine instance must exist before the
            // first call.
            if (mercuryEnhanced.Running)
            {
                return;
            }

            radButtonElementCompareCNS.Enabled = true;
            // Global part settings are applied to currentProblem before cloning, so
            // latestNestProblem inherits them.
            ApplyGlobalPartSettings(currentProblem);
            // latestNestProblem is the copy handed to the runner or engine, and currentProblem
            // remains the model being edited. Each chained assignment writes the same spacing
            // setting to both problems.
            latestNestProblem = currentProblem.CloneProblem(false);
            latestNestProblem.PartSpacing = currentProblem.PartSpacing = NestSettings.MinSpacing;
            latestNestProblem.SheetSpacing = currentProblem.SheetSpacing = NestSettings.SheetSpacing;
            latestNestProblem.SheetSpacingLeft = currentProblem.SheetSpacingLeft = NestSettings.ExtendedSheetSpacingLeft;
            latestNestProblem.SheetSpacingRight = currentProblem.SheetSpacingRight = NestSettings.ExtendedSheetSpacingRight;
            latestNestProblem.SheetSpacingTop = currentProblem.SheetSpacingTop = NestSettings.ExtendedSheetSpacingTop;
            latestNestProblem.SheetSpacingBottom = currentProblem.SheetSpacingBottom = NestSettings.ExtendedSheetSpacingBottom;
            latestNestProblem.GlobalRotation = currentProblem.GlobalRotation;
            latestNestProblem.GlobalMirror = currentProblem.GlobalMirror;
            latestNestProblem.GlobalTilt = currentProblem.GlobalTilt;
            // Passing false clears the results and views but keeps the clone made above.
            ResetNestSession(false);
            // lastSheetCount holds the time limit in seconds. ReadCustomTimeSeconds may also
            // rewrite the time box and always stores NestSettings.Duration.
            lastSheetCount = ReadCustomTimeSeconds();
            elapsedTimeVisible = radCheckBoxElementUseFixedTime.Checked;
            // A time limit from the automation options overrides everything else. Otherwise an XML
            // NestingTimeMaxSeconds other than -1 overrides the box. Either override forces the
            // fixed-time countdown on.
            if (automationOptions.MaxTimeSeconds.HasValue)
            {
                lastSheetCount = automationOptions.MaxTimeSeconds.Value;
                elapsedTimeVisible = true;
            }
            else if (nestingXml != null && nestingXml.NestingTimeMaxSeconds != -1)
            {
                lastSheetCount = nestingXml.NestingTimeMaxSeconds;
                elapsedTimeVisible = true;
            }

            double num = angleDirectionControl.GetAngle();
            LayoutDirection layoutDirection = LayoutDirection.GridRightLong;
            if (!NestSettings.HorizontalResultLayout)
            {
                layoutDirection = LayoutDirection.GridDownLong;
            }

            // The two single-part fill modes bypass MercuryEnhanced. The With180 mode is passed as
            // true in the runner's last constructor argument. allowAngleEdit chooses between the
            // Cns runner and the plain runner. Only OnNewResult is subscribed here, so StopNesting
            // calls OnNestStopped itself for these runners.
            if (nestingXml != null &&
                (nestingXml.NestingMode == NorriTecXML.NestingModeChoice.SinglePartFillSheet ||
                 nestingXml.NestingMode ==
                 NorriTecXML.NestingModeChoice.SinglePartFillSheetWith180))
            {
                if (allowAngleEdit)
                {
                    alternateFillRunner = new CnsRotationBatchRunner(latestNestProblem, NestSettings.MinSpacing, NestSettings.SheetSpacing,
                        nestingXml.NestingMode ==
                        NorriTecXML.NestingModeChoice.SinglePartFillSheetWith180);
                    alternateFillRunner.OnNewResult += OnNewResultFound;
                    alternateFillRunner.StartSequential();
                }
                else
                {
                    nestingOptions = new RotationBatchRunner(latestNestProblem, NestSettings.MinSpacing, NestSettings.SheetSpacing,
                        nestingXml.NestingMode ==
                        NorriTecXML.NestingModeChoice.SinglePartFillSheetWith180);
                    nestingOptions.OnNewResult += OnNewResultFound;
                    nestingOptions.StartSequential();
                }
            }
            else
            {
                // A new engine is created for each run and the four callbacks are subscribed to
                // that instance.
                mercuryEnhanced = new MercuryEnhanced(layoutDirection, NestingStrategy.Classic, true, -1, true);
                mercuryEnhanced.VerboseCNS = automationOptions.Verbose;
                mercuryEnhanced.NewResultFound += OnNewResultFound;
                mercuryEnhanced.StatusChanged += OnNestStatusChanged;
                mercuryEnhanced.Stopped += OnNestStopped;
                mercuryEnhanced.ErrorOccurred += OnNestErrorOccurred;
                latestNestProblem.StartTime = DateTime.Now;
                // When extended spacing is on, from the settings or the automation options
                // together with allowAngleEdit, the four per-edge values are passed. Otherwise
                // SheetSpacing is repeated for all four edges. elapsedTimeVisible and
                // lastSheetCount pass the fixed-time mode and its limit to the engine.
                if ((NestSettings.EnableExtendedSheetSpacing || automationOptions.HasExtendedSheetEdgeSpacing) && allowAngleEdit)
                {
                    mercuryEnhanced.AnalyseProblem(latestNestProblem, num, NestSettings.MinSpacing,
                        NestSettings.ExtendedSheetSpacingLeft,
                        NestSettings.ExtendedSheetSpacingRight, NestSettings.ExtendedSheetSpacingTop,
                        NestSettings.ExtendedSheetSpacingBottom, false, 10, 10, false, allowAngleEdit, true, true, elapsedTimeVisible,
                        lastSheetCount, "nestuser", "203.0.113.10", false, true);
                }
                else
                {
                    mercuryEnhanced.AnalyseProblem(latestNestProblem, num, NestSettings.MinSpacing, NestSettings.SheetSpacing,
                        NestSettings.SheetSpacing, NestSettings.SheetSpacing,
                        NestSettings.SheetSpacing, false, 10, 10, false, allowAngleEdit, true, true, elapsedTimeVisible,
                        lastSheetCount, "nestuser", "203.0.113.10", false, true);
                }

                // PrepareNest follows AnalyseProblem, which has already received the problem and
                // all its parameters.
                mercuryEnhanced.PrepareNest();
            }

            UsageTracker.TrackEvent("Nesting_Started");
            UsageTracker.Flush();
            // The total sums the quantity of every part. For example, two parts with quantities 5
            // and 3 give 8.
            int totalQuantityForReport = 0;
            foreach (ImportedGeometryInfo part in latestNestProblem.Parts)
            {
                totalQuantityForReport += part.LayeredGeometry.NestGeometry.Quantity;
            }

            // Each sheet adds "WidthxHeight:Quantity, " using the invariant culture, so the
            // decimal point is always '.'. A 2500 by 1250 sheet with quantity 4 adds "2500x1250:4,
            // ".
            string sheetsForReport = "";
            foreach (ImportedGeometryInfo sheet in latestNestProblem.Sheets)
            {
                ManagedGeometry managedGeometry_ = sheet.LayeredSheet.Sheet;
                sheetsForReport += string.Format(CultureInfo.InvariantCulture, "{0}x{1}:{2}, ", managedGeometry_.Width,
                    managedGeometry_.Height, managedGeometry_.Quantity);
            }

            // The Nest_Data value holds, in order, the part count, the total quantity, the sheet
            // list, PartSpacing and SheetSpacing.
            var properties = new Dictionary<string, string>
                {
                    {
                        "Nest_Data",
                        string.Format(CultureInfo.InvariantCulture,
                            "U:{0}, P:{1}, S:{2}PS:{3}, ES:{4}",
                            latestNestProblem.Parts.Count, totalQuantityForReport, sheetsForReport, latestNestProblem.PartSpacing,
                            latestNestProblem.SheetSpacing)
                    }
                };
            UsageTracker.TrackEvent("NestingSession", properties, null);
            layout1.ResultsBrowser.StartTimer();
            radButtonElementStop.Enabled = true;
            radButtonElementStart.Enabled = false;
            // In fixed-time mode the label counts down from the limit, so 3600 shows "01:00:00".
            // Otherwise it counts up from zero.
            if (elapsedTimeVisible)
            {
                elapsedSeconds = lastSheetCount;
                radLabelElementTimeElapsed.Text = FormatElapsedTime(elapsedSeconds);
            }
            else
            {
                elapsedSeconds = 0;
                radLabelElementTimeElapsed.Text = "00:00:00";
            }

            elapsedTimer.Start();
            // The timeout interval is the limit plus two seconds, in milliseconds, so 300 s gives
            // 302000 ms. It is started only for limits from the automation options or the XML; a
            // limit typed in the time box alone never starts it.
            if (automationOptions.MaxTimeSeconds.HasValue)
            {
                nestTimeoutTimer.Interval = (automationOptions.MaxTimeSeconds.Value + 2) * 1000;
                nestTimeoutTimer.Start();
            }
            else if (nestingXml != null && nestingXml.NestingTimeMaxSeconds != -1)
            {
                nestTimeoutTimer.Interval = (nestingXml.NestingTimeMaxSeconds + 2) * 1000;
                nestTimeoutTimer.Start();
            }
        }

        private void ApplyGlobalPartSettings(NestProblem problem)
        {
            // Only the simplified parts grid uses global values. In that mode every part's tilt,
            // mirror and available angles are overwritten, and the same values are then stored on
            // the problem.
            if (EditSettings.SimplifiedPartsGrid)
            {
                var tiltDoubleValue = NestSettings.GlobalTiltAngle;
                var mirrorValue = NestSettings.GlobalCanMirror;
                var rotationValue = AngleSettings.Default;
                // With nothing selected in the rotation list, AngleSettings.Default is used. The
                // cast needs SelectedValue to hold a boxed double.
                if (radDropDownListElementRotation.SelectedIndex > -1)
                {
                    rotationValue = (double) radDropDownListElementRotation.SelectedValue;
                }

                foreach (ImportedGeometryInfo pt in problem.Parts)
                {
                    pt.LayeredGeometry.NestGeometry.TiltAngle = tiltDoubleValue;
                    pt.LayeredGeometry.NestGeometry.Mirror = mirrorValue;
                    pt.LayeredGeometry.NestGeometry.AvailableAngles = rotationValue;
                }

                problem.GlobalRotation = rotationValue;
                problem.GlobalMirror = mirrorValue;
                problem.GlobalTilt = tiltDoubleValue;
                shapeBrowser1.EnsurePreviews();
            }
        }

        private void elapsedTimer_Tick(object sender, EventArgs e)
        {
            // A countdown stops at zero and never goes negative. A count-up has no upper bound.
            if (elapsedTimeVisible)
            {
                if (elapsedSeconds > 0)
                {
                    elapsedSeconds--;
                }
            }
            else
            {
                elapsedSeconds++;
            }

            radLabelElementTimeElapsed.Text = FormatElapsedTime(elapsedSeconds);
        }

        /// <summary>
        /// Splits seconds into hours, minutes and seconds with integer division. For example, 3725
        /// gives 1 h, a remainder of 125, then 2 min and 5 s, shown as "01:02:05". Hours above 99
        /// print with more than two digits.
        /// </summary>
        private string FormatElapsedTime(int seconds)
        {
            var num = seconds;
            var num2 = num / 3600;
            var num3 = num - num2 * 3600;
            var num4 = num3 / 60;
            var num5 = num3 - num4 * 60;
            return string.Format("{0:00}:{1:00}:{2:00}", num2, num4, num5);
        }

        /// <summary>
        /// Reads the mask text as "HHh:MMm": characters 0-1 are hours and 4-5 are minutes. For
        /// example, "02h:30m" gives 2*3600 + 30*60 = 9000. An unparsable field counts as 0.
        /// </summary>
        private int ReadCustomTimeSeconds()
        {
            var text = radMaskedEditBoxElementCustomTime.Text.Substring(0, 2);
            var text2 = radMaskedEditBoxElementCustomTime.Text.Substring(4, 2);
            var result = 0;
            var result2 = 0;
            int.TryParse(text, out result);
            int.TryParse(text2, out result2);
            var num = result * 3600 + result2 * 60;
            // A total below one second, such as "00h:00m", is replaced by one minute in both the
            // box and the returned value.
            if (num < 1)
            {
                radMaskedEditBoxElementCustomTime.Text = "00h:01m";
                num = 60;
            }

            Settings.NestSettings.Duration = num;
            return num;
        }

        private void nestTimeoutTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so it fires only once per run. Nesting is then stopped
            // and the selected result is exported.
            nestTimeoutTimer.Stop();
            StopNesting();
            ExportLayoutOutputs();
        }

        /// <summary>
        /// These callbacks may arrive off the UI thread. Each one packs its message into a small
        /// relay object and posts it to syncContext, so the UI work runs on the form's thread.
        /// </summary>
        private void OnNestErrorOccurred(string message)
        {
            var relay = new ErrorRelay();
            relay.Text = message;
            syncContext.Post(relay.ShowMessage, null);
        }

        private void OnNestStopped(string message)
        {
            // The stop message is ignored; OnNestingFinished is posted with no state.
            syncContext.Post(OnNestingFinished, null);
        }

        private void OnNestStatusChanged(string message)
        {
            var relay = new StatusRelay();
            relay.owner = this;
            relay.statusText = message;
            syncContext.Post(relay.SetStatusText, null);
        }

        /// <summary>
        /// For each runner that is not null, the matching runner method is called and OnNestStopped
        /// is raised directly, since no Stopped event was subscribed for those runners. The engine
        /// is stopped only if it is running.
        /// </summary>
        public void StopNesting()
        {
            if (nestingOptions != null)
            {
                nestingOptions.StartInBackground();
                OnNestStopped("");
            }

            if (alternateFillRunner != null)
            {
                alternateFillRunner.DisableSequentialStart();
                OnNestStopped("");
            }

            if (compareRunner != null)
            {
                compareRunner.Start();
                OnNestStopped("");
            }

            if (!mercuryEnhanced.Running)
            {
                return;
            }

            radButtonElementCompareCNS.Enabled = true;
            if (licenseLevel == LicenseLevel.Basic)
            {
                HighlightButtonBorder(radButtonElementCompareCNS);
            }

            // The engine's StopNesting runs on a separate thread, so this method returns without
            // waiting for it.
            var thread = new Thread(RunEngineThread);
            thread.Start(mercuryEnhanced);
        }

        /// <summary>
        /// Gives the button a thick four-colour linear gradient border and animates the gradient
        /// angle from 0 to 720 degrees, two full turns, over 100 frames at 40 ms each, about 4
        /// seconds. When the animation finishes, BorderAnimator.ResetBorder is called on the stored
        /// border.
        /// </summary>
        private void HighlightButtonBorder(RadButtonElement button)
        {
            var borderAnimator = new BorderAnimator();
            button.BorderElement.ForeColor = Color.FromArgb(255, 255, 0);
            button.BorderElement.ForeColor2 = Color.FromArgb(255, 0, 0);
            button.BorderElement.ForeColor3 = Color.FromArgb(0, 0, 255);
            button.BorderElement.ForeColor4 = Color.FromArgb(0, 255, 0);
            var borderPrimitive = button.BorderElement;
            var borderPrimitive2 = button.BorderElement;
            var borderPrimitive3 = button.BorderElement;
            // The chained assignment makes all four inner border colours transparent.
            var color = button.BorderElement.InnerColor4 = Color.Transparent;
            borderPrimitive3.InnerColor3 = color;
            borderPrimitive2.InnerColor2 = color;
            borderPrimitive.InnerColor = color;
            borderAnimator.border = button.BorderElement;
            borderAnimator.border.Width = 5f;
            borderAnimator.border.GradientStyle = GradientStyles.Linear;
            var animatedPropertySetting = new AnimatedPropertySetting(
                BorderPrimitive.GradientAngleProperty, 0f, 720f, 100, 40);
            animatedPropertySetting.AnimationFinished += borderAnimator.ResetBorder;
            animatedPropertySetting.ApplyEasingType = RadEasingType.Default;
            animatedPropertySetting.ApplyValue(borderAnimator.border);
        }

        /// <summary>
        /// Takes object because it is started as a parameterized thread entry, so the argument must
        /// be a MercuryEnhanced.
        /// </summary>
        internal static void RunEngineThread(object engine)
        {
            ((MercuryEnhanced) engine).StopNesting();
        }

        /// <summary>
        /// Shared by the engine and both rotation runners. The result is posted to the UI thread
        /// through a ResultAppender, while the usage event is recorded at once on the calling
        /// thread.
        /// </summary>
        public void OnNewResultFound(Result result)
        {
            var appender = new ResultAppender();
            appender.owner = this;
            appender.result = result;
            syncContext.Post(appender.AddResultAndNotify, null);
            UsageTracker.TrackEvent("Result_Found");
        }

        /// <summary>
        /// Zooms to the parts only when some sheet's short side divided by its long side is below
        /// 0.3. For example, a 3000 by 600 sheet gives 0.2. The loop stops at the first such sheet,
        /// and an empty layout list leaves the option false.
        /// </summary>
        private void UpdateZoomToParts(Result result)
        {
            var showZoomToPartsOnly = false;
            foreach (LayeredSheet layout in result.Layouts)
            {
                var num = Math.Max(layout.Sheet.Width, layout.Sheet.Height);
                if (!(Math.Min(layout.Sheet.Width, layout.Sheet.Height) / num >= 0.3))
                {
                    showZoomToPartsOnly = true;
                    break;
                }
            }

            layout1.CADControl.ZoomToPartsOnly = showZoomToPartsOnly;
        }

        private void radButtonElementEstimateMaterialCost_Click(object sender, EventArgs e)
        {
            if (layout1.ResultsBrowser.SelectedResult == null)
            {
                return;
            }

            var materialCostCalculator =
                new MaterialCostCalculator(layout1.ResultsBrowser.SelectedResult);
            materialCostCalculator.ShowDialog();
        }

        private void radButtonElementExportLayout_Click(object sender, EventArgs e)
        {
            ExportLayoutOutputs();
        }

        private void radButtonElementPrintNestReport_Click(object sender, EventArgs e)
        {
            ShowReport(false);
        }

        private void radButtonElementSummaryReport_Click(object sender, EventArgs e)
        {
            ShowReport(true);
        }

        private void radButtonElementExportToBRIVOVAN_Click(object sender, EventArgs e)
        {
            ExportToBrivovan();
        }

        private void radButtonElementExportPartPositions_Click(object sender, EventArgs e)
        {
            ExportPartPositions();
        }

        /// <summary>
        /// File.CreateText overwrites an existing file. The separator is the current culture's list
        /// separator, so the CSV matches local spreadsheet settings.
        /// </summary>
        private void ExportPartPositions()
        {
            if (layout1.ResultsBrowser.SelectedResult == null)
            {
                return;
            }

            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "CSV Files (*.csv)|*.csv|All Files (*.*)|*.*";
            if (saveFileDialog.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }

            var fileName = saveFileDialog.FileName;
            var result = layout1.ResultsBrowser.SelectedResult.ExportCsv(
                CultureInfo.CurrentCulture.TextInfo.ListSeparator, false);
            using (var textWriter = File.CreateText(fileName))
            {
                textWriter.Write(result);
            }
        }

        /// <summary>
        /// Requires a selected result. The steps run on a Clone of it, so the layout arrangement
        /// and offcut geometry added for DXF do not touch the result shown in the browser.
        /// </summary>
        private void ExportLayoutOutputs()
        {
            if (layout1.ResultsBrowser.SelectedResult == null)
            {
                return;
            }

            var selectedResult = layout1.ResultsBrowser.SelectedResult.Clone();
            var isDxfSaveRequested = true;
            // In monitored-folder mode, the XML output goes to the pool's output folder under the
            // same file name as the input file.
            var exportFilePath = automationOptions.XMLOutputFilePath;
            if (endpointPool != null && currentEndpoint != null)
            {
                exportFilePath =
                    Path.Combine(endpointPool.MonitorOutputFolder, Path.GetFileName(currentEndpoint.FilePath));
            }

            // The XML mode saves either the selected result or every result in the browser. DXF is
            // then written only if OfferDXFSave is set and the user answers Yes.
            if (nestingXml != null)
            {
                if (!nestingXml.SaveAllResults)
                {
                    nestingXml.SaveResult(exportFilePath, selectedResult);
                }
                else
                {
                    nestingXml.SaveResults(exportFilePath, layout1.ResultsBrowser.Results.ToArray());
                }

                if (!nestingXml.OfferDXFSave || MessageBox.Show(ResourceAccessor.NestingControl_Str_ExportToDXFQuestion,
                        ResourceAccessor.NestingControl_Str_ExportToDXF, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    isDxfSaveRequested = false;
                }
            }

            // Export automation without a DXF path disables DXF output, even when the XML settings
            // asked for it.
            if (automationOptions.HasExportAutomation && string.IsNullOrEmpty(automationOptions.DXFOutputFilePath))
            {
                isDxfSaveRequested = false;
            }

            string[] exportedDxfFilenames = null;
            if (isDxfSaveRequested)
            {
                var result_ = selectedResult;
                // A SheetGap of zero or more rearranges the layouts into a grid before the DXF
                // export. A negative gap keeps their positions.
                if (NestSettings.SheetGap >= 0.0)
                {
                    Result.ArrangeLayouts(result_, LayoutDirection.GridRightLong, NestingStrategy.Design);
                }

                if (DXFExportOptions.OutputOffcut)
                {
                    AddOffcutGeometry(result_);
                }

                // The returned DXF file names are passed on to the nest reports below; they remain
                // null when no DXF was written.
                exportedDxfFilenames = DxfExportControl.ShowExportDialog(result_, Parent, true,
                    automationOptions.DXFOutputFilePath, "", false, false);
            }

            if (!string.IsNullOrEmpty(automationOptions.CSVOutputFilePath))
            {
                var result =
                    selectedResult.ExportCsv(CultureInfo.CurrentCulture.TextInfo.ListSeparator, false);
                using (var textWriter2 = File.CreateText(automationOptions.CSVOutputFilePath))
                {
                    textWriter2.Write(result);
                }
            }

            // The project path goes into the report only when the project is not "untitled". A
            // file name containing "summary", in any case, selects the summary report.
            if (!string.IsNullOrEmpty(automationOptions.PDFReportOutputFilePath))
            {
                var projectInfoFilepath = "";
                if (FileDetails.currentProjectName != "untitled")
                {
                    projectInfoFilepath = FileDetails.currentProjectPath;
                }

                if (Path.GetFileName(automationOptions.PDFReportOutputFilePath).ToLower().Contains("summary"))
                {
                    var summaryReportData = new SummaryReportData();
                    summaryReportData.Load(selectedResult, projectInfoFilepath);
                    ReportViewer.ExportReport(new SummaryNestReport { DataSource = summaryReportData.GetReportRows() },
                        summaryReportData, automationOptions.PDFReportOutputFilePath, ReportViewer.ReportType.PDF);
                }
                else
                {
                    var nestReportDataProvider = new NestReportDataProvider();
                    if (exportedDxfFilenames == null)
                    {
                        nestReportDataProvider.LoadReport(selectedResult, projectInfoFilepath, null);
                    }
                    else
                    {
                        nestReportDataProvider.LoadReport(selectedResult, projectInfoFilepath,
                            exportedDxfFilenames.ToList<string>());
                    }

                    // The image height and the parts list visibility apply only to the PDF nest
                    // report. ShowPartsList defaults to true when it is not stored.
                    var nestReport = new NestReport { DataSource = nestReportDataProvider.GetSheetReportsOrSample() };
                    ReportViewer.SetNestImageHeight(nestReport, nestReportDataProvider.NestImageHeightCm);
                    ReportViewer.SetPartsListVisible(nestReport,
                        PersistSettings.Persister.GetSettingBoolean("ReportSettings", "ShowPartsList", true));
                    ReportViewer.ExportReport(nestReport, nestReportDataProvider,
                        automationOptions.PDFReportOutputFilePath, ReportViewer.ReportType.PDF);
                }
            }

            // Uses the same choice between summary and full report as the PDF branch, but in CSV
            // format and without the image and parts list settings.
            if (!string.IsNullOrEmpty(automationOptions.CSVReportOutputFilePath))
            {
                var projectInfoFilepath2 = "";
                if (FileDetails.currentProjectName != "untitled")
                {
                    projectInfoFilepath2 = FileDetails.currentProjectPath;
                }

                if (Path.GetFileName(automationOptions.CSVReportOutputFilePath).ToLower().Contains("summary"))
                {
                    var summaryReportData2 = new SummaryReportData();
                    summaryReportData2.Load(selectedResult, projectInfoFilepath2);
                    ReportViewer.ExportReport(new SummaryNestReport { DataSource = summaryReportData2.GetReportRows() },
                        summaryReportData2, automationOptions.CSVReportOutputFilePath, ReportViewer.ReportType.CSV);
                }
                else
                {
                    var nestReportDataProvider2 = new NestReportDataProvider();
                    if (exportedDxfFilenames == null)
                    {
                        nestReportDataProvider2.LoadReport(selectedResult, projectInfoFilepath2, null);
                    }
                    else
                    {
                        nestReportDataProvider2.LoadReport(selectedResult, projectInfoFilepath2,
                            exportedDxfFilenames.ToList<string>());
                    }

                    var nestReport2 = new NestReport { DataSource = nestReportDataProvider2.GetSheetReportsOrSample() };
                    ReportViewer.ExportReport(nestReport2, nestReportDataProvider2,
                        automationOptions.CSVReportOutputFilePath, ReportViewer.ReportType.CSV);
                }
            }

            if (!string.IsNullOrEmpty(automationOptions.NFBOutputFilePath))
            {
                SaveProjectToFile(automationOptions.NFBOutputFilePath);
            }

            // Monitored-folder mode deletes the processed input file, waiting 50 ms after each
            // failed try. The counter check allows at most 12 attempts. A null path skips the
            // loop, because File.Exists returns false for null.
            if (endpointPool != null)
            {
                var text = currentEndpoint != null ? currentEndpoint.FilePath : null;
                currentEndpoint = null;
                var num = 0;
                while (File.Exists(text))
                {
                    try
                    {
                        File.Delete(text);
                    }
                    catch
                    {
                        Thread.Sleep(50);
                    }

                    if (num++ > 10)
                    {
                        break;
                    }
                }

                // The next file gets a new problem. A load that throws waits 50 ms and requeues
                // the file, and the loop retries whatever RequeueFile returns until a load
                // succeeds or it returns null.
                currentEndpoint = endpointPool.TakeNextFile();
                ResetNestSession(true);
                if (currentEndpoint != null)
                {
                    var flag = false;
                    while (!flag)
                    {
                        if (currentEndpoint == null)
                        {
                            break;
                        }

                        try
                        {
                            LoadNestingXml(currentEndpoint.FilePath);
                            LoadNestingProblem();
                            flag = true;
                        }
                        catch
                        {
                            Thread.Sleep(50);
                            currentEndpoint = endpointPool.RequeueFile(currentEndpoint);
                        }
                    }
                }

                // With no file waiting, the form subscribes to NewFileDetected. The handler
                // unsubscribes itself, so it fires only once per wait. The return skips the exit
                // logic below.
                if (currentEndpoint == null)
                {
                    endpointPool.NewFileDetected += HandleNewFileDetected;
                }

                return;
            }

            if (nestingXml != null)
            {
                // ExitAfterBuy ends the application with the XML's ReturnCode after saving the
                // window position and settings. Otherwise the form stays open.
                if (nestingXml.ExitAfterBuy)
                {
                    Environment.ExitCode = nestingXml.ReturnCode;
                    SaveWindowPosition();
                    PersistSettings.Persister.PersistData();
                    Application.Exit();
                }

                return;
            }

            // Command-line export automation with stop criteria always exits with code 1 once the
            // outputs are written.
            if (automationOptions.HasExportAutomation && automationOptions.HasStopCriteria)
            {
                Environment.ExitCode = 1;
                SaveWindowPosition();
                PersistSettings.Persister.PersistData();
                Application.Exit();
            }
        }

        /// <summary>
        /// Each layout is duplicated and shifted so that its sheet's minimum corner is at the
        /// origin before CreateOffcut gets the height, width and parts. For example, MinX 100 and
        /// MinY 50 shift by (-100, -50), and the offcut is then moved back by (100, 50) to line up
        /// with the original layout.
        /// </summary>
        private void AddOffcutGeometry(Result result)
        {
            foreach (var layout in result.Layouts)
            {
                var layeredSheet = layout.Duplicate();
                var xmin = -layeredSheet.Sheet.MinX;
                var ymin = -layeredSheet.Sheet.MinY;
                layeredSheet.Translate(xmin, ymin);
                var list = new List<ManagedGeometry>();
                foreach (var parts in layeredSheet.Parts)
                {
                    list.Add(parts.NestGeometry);
                }

                var managedPolygon = ManagedGeometricAlgorithms.CreateOffcut(layeredSheet.Sheet.Height,
                    layeredSheet.Sheet.Width, list);
                // The offcut polygon and each of its members get the "Offcut" layer and a light
                // green line, so DXF output keeps them apart from the parts.
                managedPolygon.DxfLayerName = "Offcut";
                managedPolygon.LineColour = Color.LightGreen;
                foreach (var managedGeometry in managedPolygon.Members)
                {
                    managedGeometry.DxfLayerName = "Offcut";
                    managedGeometry.LineColour = Color.LightGreen;
                }

                managedPolygon.Translate(-xmin, -ymin);
                layout.Parts.Add(new LayeredGeometry(managedPolygon));
            }
        }

        private void ExportToBrivovan()
        {
            if (layout1.ResultsBrowser.SelectedResult == null)
            {
                return;
            }

            var brivovanExporterControl = new BrivovanExporterControl(layout1.ResultsBrowser.SelectedResult);
            // EnableModelessKeyboardInterop lets this WPF window receive keyboard input while it
            // is hosted from the WinForms form.
            ElementHost.EnableModelessKeyboardInterop(brivovanExporterControl);
            brivovanExporterControl.ShowDialog();
        }

        /// <summary>
        /// Unsubscribes first, so later file events do not trigger it again. Invoke then runs
        /// RetryUntilSent on the UI thread and blocks until it returns.
        /// </summary>
        private void HandleNewFileDetected()
        {
            endpointPool.NewFileDetected -= HandleNewFileDetected;
            currentEndpoint = endpointPool.TakeNextFile();
            Invoke(new MethodInvoker(RetryUntilSent));
        }

        private void OnMonitoredFileChanged(string filePath)
        {
            // Acts only when the changed file is the one being processed. The file is dropped and
            // the next one is taken.
            if (currentEndpoint != null && currentEndpoint.FilePath == filePath)
            {
                currentEndpoint = null;
                currentEndpoint = endpointPool.TakeNextFile();
                // When another file is waiting, the current engine's Stopped and NewResultFound
                // handlers are removed, so the run being stopped neither posts OnNestingFinished
                // nor adds results.
                if (currentEndpoint != null)
                {
                    mercuryEnhanced.Stopped -= OnNestStopped;
                    mercuryEnhanced.NewResultFound -= OnNewResultFound;
                }

                StopNesting();
                Invoke(new MethodInvoker(StartRetryLoop));
                // If no file is waiting, the form waits for NewFileDetected, just as it does after
                // an export.
                if (currentEndpoint == null)
                {
                    endpointPool.NewFileDetected += HandleNewFileDetected;
                }
            }
        }

        /// <summary>
        /// Shows the full or summary report for the selected result in a modal viewer. The full
        /// report is loaded without DXF file names.
        /// </summary>
        private void ShowReport(bool summary = false)
        {
            if (layout1.ResultsBrowser.SelectedResult == null)
            {
                return;
            }

            var result = layout1.ResultsBrowser.SelectedResult;
            var projectInfoFilepath = "";
            if (FileDetails.currentProjectName != "untitled")
            {
                projectInfoFilepath = FileDetails.currentProjectPath;
            }

            UsageTracker.TrackEvent("ReportViewer_Clicked");

            if (summary)
            {
                var summaryReportData = new SummaryReportData();
                summaryReportData.Load(result, projectInfoFilepath);
                var summaryReportViewer =
                    new SummaryReportViewer(new SummaryNestReport(), summaryReportData);
                summaryReportViewer.ShowDialog();
            }
            else
            {
                var nestReportDataProvider = new NestReportDataProvider();
                nestReportDataProvider.LoadReport(result, projectInfoFilepath, null);
                var reportViewer = new ReportViewer(new NestReport(), nestReportDataProvider);
                reportViewer.ShowDialog();
            }
        }

        private void radButtonElementSave_Click(object sender, EventArgs e)
        {
            // An existing project that is still on disk is saved in place; otherwise the user
            // picks a path. The recent list is refreshed in both cases.
            if (!FileDetails.bNewProject && File.Exists(FileDetails.currentProjectPath))
            {
                SaveProjectToFile(FileDetails.currentProjectPath);
            }
            else
            {
                SaveProjectWithDialog();
            }

            RefreshRecentList();
        }

        private void radListControlRecentItems_SelectedIndexChanged(object sender,
            Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            if (radListControlRecentItems.SelectedItem != null)
            {
                OpenProjectFile(radListControlRecentItems.SelectedItem.Text);
            }

            // Clearing the selection after opening means that picking the same entry again is a
            // new selection change.
            radListControlRecentItems.SelectedItem = null;
        }
    }
}
