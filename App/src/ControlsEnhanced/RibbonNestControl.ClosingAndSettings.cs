/*
 * Handles what happens when the nesting form closes, and builds and wires the settings controls on
 * its ribbon. On close, nesting is stopped first. Community users may then be offered a comparison
 * run instead of closing, and unsaved work is confirmed. After that the recent-file list, exit
 * state and window geometry are stored, and layout outputs may be exported. BuildSettingsControls
 * creates or loads the ribbon editors from Settings.NestSettings and attaches TextChanged
 * handlers. Each handler parses the box text with the invariant culture, converts it from display
 * units to millimetres through UnitsHelper, and writes it back to Settings.NestSettings. The tab
 * click handlers switch which of the three content areas is visible.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;
using System;

using Telerik.WinControls;
using Telerik.WinControls.UI;
using LorlaNia;

using AtlasManaged;
using DxfConversion;
using AngleDialogs;
using App.Geometry.References;
using App.Resources;
using CnsPartRotation;
using App.PartExport;

namespace ControlsEnhanced {
    public sealed partial class RibbonNestControl : RadRibbonForm, INestingHost {
        #region RibbonNestControl_FormClosing
        /// <summary>
        /// Close sequence: every prompt and path that returns early sets e.Cancel. Only a close
        /// that gets past both checks reaches the persistence steps at the end.
        /// </summary>
        private void RibbonNestControl_FormClosing(object sender, FormClosingEventArgs e) {
            
            // Runs before any prompt, so nesting is stopped even when the close is later
            // cancelled.
            this.StopNesting();

            // The offer appears only at Community level, when the compare view is not open and no
            // nestingXml job is loaded. It also needs TryGetStandardNest to succeed.
            if (licenseLevel == LicenseLevel.Community && !compareOpen && nestingXml == null) {
                AtlasManaged.NestProblem nestProblem;
                AtlasManaged.Result result;
                bool flag = this.TryGetStandardNest(out nestProblem, out result);
                if (flag && MessageBox.Show("We noticed you didn't try our Ultra-Performance nesting comparison feature.  Ultra-Performance has the world's best nesting efficiencies and it is more affordable than you may think." +
                    Environment.NewLine + Environment.NewLine + "Would you like to try it quickly?", "Before you go ...", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Accepting the offer cancels the close and clicks the nesting tab and the
                    // compare button in code. The early return skips the save prompt and
                    // everything stored below.
                    e.Cancel = true;
                    this.ribbonTabNesting.PerformClick();
                    this.radButtonElementCompareCNS.PerformClick();
                    return;
                }
            }

            // The save prompt is skipped for XML-driven runs and when export automation is
            // configured. Only Cancel keeps the form open; any other answer lets the close
            // continue.
            if (this.nestingXml == null && !this.automationOptions.HasExportAutomation && this.ConfirmSaveChanges() == DialogResult.Cancel) {
                e.Cancel = true;
                return;
            }

            // From here on the form is really closing. The recent-file list goes to the registry
            // key from MruRegistryKey and the exit flag is raised before the window position is
            // stored.
            GlobalStatic.FileDetails.StoreMRUToRegistry(this.MruRegistryKey());
            GlobalStatic.State.IsExiting = true;
            this.SaveWindowPosition();
            // Layout outputs are exported on exit only when there is no endpointPool and the
            // loaded XML asks for SaveXMLOnExit.
            if(endpointPool == null && nestingXml != null && nestingXml.SaveXMLOnExit) {
                ExportLayoutOutputs();
            }
        }
        #endregion

        #region SaveWindowPosition
        /// <summary>
        /// When maximised, RestoreBounds is stored so the normal size comes back later, along with
        /// Maximised = true. When minimised nothing is written, and the previous values, including
        /// the Maximised flag, stay as they were.
        /// </summary>
        private void SaveWindowPosition() {
            if (base.WindowState == FormWindowState.Maximized) {
                Settings.AppPositionAndSize.Maximised = true;
                Settings.AppPositionAndSize.Top = base.RestoreBounds.Location.Y;
                Settings.AppPositionAndSize.Left = base.RestoreBounds.Location.X;
                Settings.AppPositionAndSize.Width = base.RestoreBounds.Size.Width;
                Settings.AppPositionAndSize.Height = base.RestoreBounds.Size.Height;
                return;
            }
            if (base.WindowState != FormWindowState.Minimized) {
                Settings.AppPositionAndSize.Top = base.Location.Y;
                Settings.AppPositionAndSize.Left = base.Location.X;
                Settings.AppPositionAndSize.Width = base.Size.Width;
                Settings.AppPositionAndSize.Height = base.Size.Height;
                Settings.AppPositionAndSize.Maximised = false;
            }
        }
        #endregion

        #region BuildSettingsControls
        private void BuildSettingsControls() {
            RadLabelElement radLabelElement = new RadLabelElement();
            // Label fonts are drawn half a point smaller than the element's default font.
            radLabelElement.Font = new Font(radLabelElement.Font.FontFamily, radLabelElement.Font.SizeInPoints - 0.5f);
            radLabelElement.Text = ResourceAccessor.NestingControl_Str_MinimumSpacing;
            radLabelElement.ToolTipText = "指定零件之间的最小间隙。";
            this.radRibbonBarGroupSettings.Items.Add(radLabelElement);
            this.minSpacingBox = new RadMaskedEditBox();
            // "F3" numeric mask gives three decimals. The invariant culture makes '.' the
            // separator, which matches the invariant parsing in the TextChanged handlers.
            this.minSpacingBox.Mask = "F3";
            this.minSpacingBox.MaskType = MaskType.Numeric;
            this.minSpacingBox.Culture = CultureInfo.InvariantCulture;
            this.minSpacingBox.Size = new Size(100, 18);
            // RadHostItem wraps the WinForms edit box so it can sit inside a ribbon group.
            RadHostItem radHostItem = new RadHostItem(this.minSpacingBox);
            radHostItem.StretchHorizontally = true;
            radHostItem.StretchVertically = false;
            this.radRibbonBarGroupSettings.Items.Add(radHostItem);
            RadLabelElement radLabelElement2 = new RadLabelElement();
            radLabelElement2.Font = new Font(radLabelElement2.Font.FontFamily, radLabelElement2.Font.SizeInPoints - 0.5f);
            radLabelElement2.Text = ResourceAccessor.NestingControl_Str_SheetSpacing;
            radLabelElement2.ToolTipText = "指定零件外边缘和板材边缘之间的最小间隙。";
            this.radRibbonBarGroupSettings.Items.Add(radLabelElement2);
            this.radMaskedEditBoxSpacingTop = new RadMaskedEditBox();
            this.radMaskedEditBoxSpacingTop.Mask = "F3";
            this.radMaskedEditBoxSpacingTop.MaskType = MaskType.Numeric;
            this.radMaskedEditBoxSpacingTop.Culture = CultureInfo.InvariantCulture;
            this.radMaskedEditBoxSpacingTop.Size = new Size(100, 18);
            RadHostItem radHostItem2 = new RadHostItem(this.radMaskedEditBoxSpacingTop);
            radHostItem2.StretchHorizontally = true;
            radHostItem2.StretchVertically = true;
            this.radRibbonBarGroupSettings.Items.Add(radHostItem2);
            // The per-edge spacing group shows only when extended spacing is enabled, by setting
            // or by automation, and allowAngleEdit is true. In that case the single sheet-spacing
            // label and box are Hidden, not Collapsed, so their ribbon space is kept. In every
            // other case the per-edge group is collapsed and the single box stays.
            if (Settings.NestSettings.EnableExtendedSheetSpacing || this.automationOptions.HasExtendedSheetEdgeSpacing) {
                
                if (this.allowAngleEdit) {
                    this.radRibbonBarGroupSheetEdgeSpacing.Visibility = ElementVisibility.Visible;
                    radLabelElement2.Visibility = ElementVisibility.Hidden;
                    radHostItem2.Visibility = ElementVisibility.Hidden;
                } else {
                    this.radRibbonBarGroupSheetEdgeSpacing.Visibility = ElementVisibility.Collapsed;
                }
            } else {
                this.radRibbonBarGroupSheetEdgeSpacing.Visibility = ElementVisibility.Collapsed;
            }
            // The rotation presets passed in depend on allowAngleEdit.
            this.PopulateRotationList(AnglePresetsForm.GetPresetAngles(this.allowAngleEdit));
            this.radCheckBoxElementMirrorAllowed.IsChecked = Settings.NestSettings.GlobalCanMirror;
            // The handler is attached after IsChecked is set from settings, so loading the initial
            // value does not write back through the handler.
            this.radCheckBoxElementMirrorAllowed.ToggleStateChanged += this.radCheckBoxElementMirrorAllowed_ToggleStateChanged;
            this.radLabelElementTilt.Text = ResourceAccessor.NestingControl_Str_TiltAngle;
            // Without angle editing the tilt button group is collapsed, the tilt label's tooltip
            // gets an extra note and the tilt box is disabled. The box still shows the stored
            // value.
            if (!this.allowAngleEdit) {
                this.radRibbonBarButtonGroupTilt.Visibility = ElementVisibility.Collapsed;
                RadLabelElement radLabelElement3 = this.radLabelElementTilt;
                radLabelElement3.ToolTipText += " 仅适用于超高性能附加组件。";
                this.radMaskedEditBoxTiltAngle.Enabled = false;
            }
            this.radMaskedEditBoxTiltAngle.Culture = CultureInfo.InvariantCulture;
            // As with the mirror checkbox, the text is loaded before TextChanged is attached, so
            // the stored tilt is not re-clamped or rewritten on startup.
            this.radMaskedEditBoxTiltAngle.Text = Settings.NestSettings.GlobalTiltAngle.ToString(CultureInfo.InvariantCulture);
            this.radMaskedEditBoxTiltAngle.TextChanged += this.radMaskedEditBoxTiltAngle_TextChanged;
            int repeatPreference = Settings.NestSettings.RepeatPreference;
            // RepeatPreference 0, 2 and 3 select the none, balanced and preferred radios. Any
            // other value leaves all three as they are.
            switch (repeatPreference) {
                case 0:
                    this.radRadioButtonElementRepeatNone.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
                    break;
                case 2:
                    this.radRadioButtonElementRepeatBalanced.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
                    break;
                case 3:
                    this.radRadioButtonElementRepeatPreferred.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
                    break;
            }
            // The direction control receives the inverse of FreeNestingDirection.
            this.angleDirectionControl = new AngleDirectionControl(!Settings.NestSettings.FreeNestingDirection);
            RadHostItem radHostItem3 = new RadHostItem(this.angleDirectionControl);
            radHostItem3.ToolTipText = "指定零件将在图纸上排版的方向。";
            radHostItem3.MinSize = new Size(50, 50);
            this.radRibbonBarGroupNestAngle.Items.Add(radHostItem3);
            this.radRibbonBarGroupNestAngle.MinSize = new Size(75, 75);
            // Despite its name, this box shows the nesting direction angle in whole degrees
            // ("F0"). It is read-only, so its text changes only through ShowDirectionAngle when
            // the direction control raises AngleChanged.
            this.radMaskedEditBoxSpacingRight = new RadMaskedEditBox();
            this.radMaskedEditBoxSpacingRight.Mask = "F0";
            this.radMaskedEditBoxSpacingRight.MaskType = MaskType.Numeric;
            this.radMaskedEditBoxSpacingRight.Size = new Size(40, 20);
            this.radMaskedEditBoxSpacingRight.Text = "0";
            this.radMaskedEditBoxSpacingRight.ReadOnly = true;
            this.radMaskedEditBoxSpacingRight.Culture = CultureInfo.InvariantCulture;
            RadHostItem radHostItem4 = new RadHostItem(this.radMaskedEditBoxSpacingRight);
            radHostItem4.ToolTipText = "指定零件将在板材上排版的方向。";
            radHostItem4.StretchHorizontally = false;
            radHostItem4.StretchVertically = false;
            this.radRibbonBarGroupNestAngle.Items.Add(radHostItem4);
            // Text set by ShowDirectionAngle raises this event, which parses the value and passes
            // it back to the control through SetAngle.
            this.radMaskedEditBoxSpacingRight.TextChanged += new EventHandler(this.radMaskedEditBoxSpacingRight_TextChanged);
            this.angleDirectionControl.AngleChanged += new AngleChangedHandler(this.ShowDirectionAngle);
            if (!this.allowAngleEdit) {
                this.radRibbonBarGroupNestPreference.Visibility = ElementVisibility.Collapsed;
            }
        }
        #endregion

        #region PopulateRotationList
        /// <summary>
        /// Clearing first means repeated calls rebuild the list without duplicates. Each tuple's
        /// Item2 becomes the display text and Item1 the value. The default angle is then selected
        /// by value, so a default missing from the presets selects nothing.
        /// </summary>
        private void PopulateRotationList(List<Tuple<double, string>> presets) {
            this.radDropDownListElementRotation.Items.Clear();
            foreach (Tuple<double, string> current in presets) {
                RadListDataItem value = new RadListDataItem(current.Item2, current.Item1);
                this.radDropDownListElementRotation.Items.Add(value);
            }
            this.radDropDownListElementRotation.SelectedValue = Settings.AngleSettings.Default;
        }
        #endregion

        #region radCheckBoxElementMirrorAllowed_ToggleStateChanged
        private void radCheckBoxElementMirrorAllowed_ToggleStateChanged(object sender, StateChangedEventArgs e) {
            // Writes the new state straight into the global setting; there is no separate apply
            // step.
            Settings.NestSettings.GlobalCanMirror = this.radCheckBoxElementMirrorAllowed.IsChecked;
        }
        #endregion

        #region ShowDirectionAngle
        private void ShowDirectionAngle(double angle) {
            // "F0" rounds to whole degrees, so 37.6 is shown as 38. No culture is passed here,
            // unlike the invariant culture the box uses for parsing.
            this.radMaskedEditBoxSpacingRight.Text = angle.ToString("F0");
        }
        #endregion

        #region radMaskedEditBoxSpacingRight_TextChanged
        private void radMaskedEditBoxSpacingRight_TextChanged(object sender, EventArgs e) {
            double num = 0.0;
            // Empty text resets the control to 0. Text that does not parse leaves the control's
            // angle unchanged.
            if (string.IsNullOrEmpty(this.radMaskedEditBoxSpacingRight.Text)) {
                this.angleDirectionControl.SetAngle(0.0);
                return;
            }
            if (double.TryParse(this.radMaskedEditBoxSpacingRight.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out num)) {
                this.angleDirectionControl.SetAngle(num);
            }
        }
        #endregion

        #region minSpacingBox_TextChanged
        private void minSpacingBox_TextChanged(object sender, EventArgs e) {
            double entered = 0.0;
            // If parsing fails, entered ends up 0, which is then treated as a 0 spacing.
            double.TryParse(this.minSpacingBox.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out entered);
            double spacingMm = UnitsHelper.UnitSystem.UnitValToMMVal(entered);
            // A job loaded from XML can set a floor in millimetres. For example, with
            // MinSpacingAllowed 2 and an entry of 1 mm, the box is rewritten to 2 mm in display
            // units and the setting becomes 2. Rewriting the text raises this handler again with
            // the in-range value.
            if (this.nestingXml != null && spacingMm < this.nestingXml.MinSpacingAllowed) {

                this.minSpacingBox.Text = UnitsHelper.UnitSystem.MMValToUnitVal(this.nestingXml.MinSpacingAllowed).ToString(CultureInfo.InvariantCulture);
                Settings.NestSettings.MinSpacing = this.nestingXml.MinSpacingAllowed;
                return;
            }
            Settings.NestSettings.MinSpacing = spacingMm;
        }
        #endregion

        #region radMaskedEditBoxSpacingTop_TextChanged
        private void radMaskedEditBoxSpacingTop_TextChanged(object sender, EventArgs e) {
            double num = 0.0;
            // Same pattern as the other spacing boxes: text that does not parse is stored as 0 mm.
            double.TryParse(this.radMaskedEditBoxSpacingTop.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out num);
            Settings.NestSettings.SheetSpacing = UnitsHelper.UnitSystem.UnitValToMMVal(num);
        }

        /// <summary>
        /// Each of the four per-edge handlers writes only its own side of the extended sheet
        /// spacing, converted to millimetres.
        /// </summary>
        private void radMaskedEditBoxElementLeftEdgeSpacing_TextChanged(object sender, EventArgs e) {
            double num = 0.0;
            double.TryParse(this.radMaskedEditBoxElementLeftEdgeSpacing.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out num);
            Settings.NestSettings.ExtendedSheetSpacingLeft = UnitsHelper.UnitSystem.UnitValToMMVal(num);
        }

        private void radMaskedEditBoxElementRightEdgeSpacing_TextChanged(object sender, EventArgs e) {
            double num = 0.0;
            double.TryParse(this.radMaskedEditBoxElementRightEdgeSpacing.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out num);
            Settings.NestSettings.ExtendedSheetSpacingRight = UnitsHelper.UnitSystem.UnitValToMMVal(num);
        }

        private void radMaskedEditBoxElementTopEdgeSpacing_TextChanged(object sender, EventArgs e) {
            double num = 0.0;
            double.TryParse(this.radMaskedEditBoxElementTopEdgeSpacing.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out num);
            Settings.NestSettings.ExtendedSheetSpacingTop = UnitsHelper.UnitSystem.UnitValToMMVal(num);
        }

        private void radMaskedEditBoxElementBottomEdgeSpacing_TextChanged(object sender, EventArgs e) {
            double num = 0.0;
            double.TryParse(this.radMaskedEditBoxElementBottomEdgeSpacing.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out num);
            Settings.NestSettings.ExtendedSheetSpacingBottom = UnitsHelper.UnitSystem.UnitValToMMVal(num);
        }
        #endregion

        private void radMaskedEditBoxTiltAngle_TextChanged(object sender, EventArgs e) {
            double num = 0.0;
            double.TryParse(this.radMaskedEditBoxTiltAngle.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out num);
            // Tilt is clamped to the range 0 to 45. For example, 60 becomes 45 and the box text is
            // rewritten. That rewrite raises this handler again, which then stores the in-range
            // value.
            if (num < 0) {
                num = 0;
                this.radMaskedEditBoxTiltAngle.Text = num.ToString(CultureInfo.InvariantCulture);
            }
            if (num > 45) {
                num = 45;
                this.radMaskedEditBoxTiltAngle.Text = num.ToString(CultureInfo.InvariantCulture);
            }
            Settings.NestSettings.GlobalTiltAngle = num;
        }

        #region ribbonTabParts_Click
        /// <summary>
        /// Each tab handler makes exactly one of the three content areas visible and then moves
        /// focus into it. Here focus goes on to the shape browser inside the split container.
        /// </summary>
        private void ribbonTabParts_Click(object sender, EventArgs e) {
            this.splitContainerShapes.Visible = true;
            this.panelSheets.Visible = false;
            this.panelNesting.Visible = false;
            this.splitContainerShapes.Focus();
            this.shapeBrowser1.Focus();
        }
        #endregion
        #region ribbonTabSheets_Click

        private void ribbonTabSheets_Click(object sender, EventArgs e) {
            this.splitContainerShapes.Visible = false;
            this.panelSheets.Visible = true;
            this.panelNesting.Visible = false;
            this.panelSheets.Focus();
        }
        #endregion

        #region ribbonTabNesting_Click
        private void ribbonTabNesting_Click(object sender, EventArgs e) {
            this.splitContainerShapes.Visible = false;
            this.panelSheets.Visible = false;
            this.panelNesting.Visible = true;
            this.panelNesting.Focus();
        }
        #endregion

        /// <summary>
        /// The export tab shows the nesting panel, the same one the nesting tab uses.
        /// </summary>
        private void ribbonTabExport_Click(object sender, EventArgs e) {
            this.splitContainerShapes.Visible = false;
            this.panelSheets.Visible = false;
            this.panelNesting.Visible = true;
            this.panelNesting.Focus();
        }

        private void radButtonElementCSVImport_Click(object sender, EventArgs e) {
            OpenFileDialog openFileDialog =
              new OpenFileDialog();
            openFileDialog.Filter = "Comma Separated Values (*.csv)|*.csv";
            openFileDialog.Title = "Open CSV SpreadSheet";

            // Cancelling the dialog does nothing; only a confirmed path is passed to
            // ImportPartsFromCsv.
            if (openFileDialog.ShowDialog() == DialogResult.OK) {
                string FileName = openFileDialog.FileName;
                this.ImportPartsFromCsv(FileName);
            }
        }
    }
}
