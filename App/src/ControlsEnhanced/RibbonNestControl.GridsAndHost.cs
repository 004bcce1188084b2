/*
 * Ribbon event handlers that store nesting options, switch the parts grid between its simplified
 * and detailed layouts, apply themes, open the nest comparison window and move parts in and out of
 * an external CAD package through a lazily created adapter. Most handlers write straight into the
 * shared Settings objects, so later nesting runs and grid refreshes pick up the change. The
 * comparison handler uses TryGetStandardNest to choose the problem and result to compare. The
 * Dispose override detaches the units-changed handler before disposing the designer components.
 */
using App.Editing.Elements;
using App.Geometry.References;
using App.PartExport;
using App.Resources;
using AngleChoices;
using AngleDialogs;
using AtlasManaged;
using CadLayerSelection;
using Import;
using PersistSettings;
using Resources;
using SE2DNestingAdapter;
using SolidEdgeFileConverter;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;

namespace ControlsEnhanced
{
	public sealed partial class RibbonNestControl : RadRibbonForm, INestingHost
	{
		/// <summary>
		/// This handler is shared by the three repeat-preference radio buttons. Only the button
		/// that turned On writes the setting, so the Off event from the button being cleared
		/// changes nothing.
		/// </summary>
		private void radRadioButtonElementRepeatPreferred_ToggleStateChanged(object sender, StateChangedEventArgs e)
		{
			if (e.ToggleState == ToggleState.On)
			{
				if (sender == this.radRadioButtonElementRepeatNone)
				{
					Settings.NestSettings.RepeatPreference = (int)RepeatPreference.None;
				}
				else if (sender == this.radRadioButtonElementRepeatBalanced)
				{
					Settings.NestSettings.RepeatPreference = (int)RepeatPreference.Balanced;
				}
				else if (sender == this.radRadioButtonElementRepeatPreferred)
				{
					Settings.NestSettings.RepeatPreference = (int)RepeatPreference.Preferred;
				}
			}
		}

		private void radButtonElementCompareCNS_Click(object sender, EventArgs e)
		{
			UsageTracker.TrackEvent("UP_Compare_Clicked");
			// Nesting is stopped first so the problem and results read below are not changed while
			// the comparison window is open.
			this.StopNesting();
			NestProblem nestProblem = this.latestNestProblem;
			Result result;
			this.TryGetStandardNest(out nestProblem, out result);
			bool flag = false;
			// When there is no usable standard nest, the user may still go on. The comparison then
			// starts from a copy of the current problem with the spacing taken from the current
			// settings, and flag marks this case.
			if (nestProblem.Parts.Count == 0 || nestProblem.Sheets.Count == 0 || result == null)
			{
				string text = "There is no standard nest to compare against. The comparison feature is best used by obtaining a standard nesting result before running the comparison.  You can do this by clicking the Start button on the top ribbon menu." + Environment.NewLine + Environment.NewLine + "Would you like to continue anyway?";
				if (MessageBox.Show(text, "Nest Comparison - No Standard Nest", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
				{
					return;
				}
				nestProblem = this.currentProblem.CloneProblem(false);
				this.ApplyGlobalPartSettings(nestProblem);
				nestProblem.PartSpacing = Settings.NestSettings.MinSpacing;
				nestProblem.SheetSpacing = Settings.NestSettings.SheetSpacing;
				nestProblem.SheetSpacingLeft = Settings.NestSettings.ExtendedSheetSpacingLeft;
				nestProblem.SheetSpacingRight = Settings.NestSettings.ExtendedSheetSpacingRight;
				nestProblem.SheetSpacingTop = Settings.NestSettings.ExtendedSheetSpacingTop;
				nestProblem.SheetSpacingBottom = Settings.NestSettings.ExtendedSheetSpacingBottom;
				flag = true;
			}
			// flag2 records that a negative spacing, meaning unknown, was replaced by the current
			// setting. The warning is shown only when the spacing came from a stored standard
			// nest. In the fallback case the settings were used on purpose and the user has
			// already been asked.
			if (nestProblem != null)
			{
				bool flag2 = false;
				if (nestProblem.PartSpacing < 0.0)
				{
					nestProblem.PartSpacing = Settings.NestSettings.MinSpacing;
					flag2 = true;
				}
				if (nestProblem.SheetSpacing < 0.0)
				{
					nestProblem.SheetSpacing = Settings.NestSettings.SheetSpacing;
					flag2 = true;
				}
				if (flag2 && !flag)
				{
					string text2 = string.Concat(new string[]
					{
						"Part and sheet spacing from the standard nest is not known. The following values will be used:",
						Environment.NewLine,
						Environment.NewLine,
						"Spacing between parts = ",
						UnitsHelper.UnitSystem.MMValToUnitValStr(nestProblem.PartSpacing),
						UnitsHelper.UnitSystem.CurrentUnitsLabel,
						Environment.NewLine,
						"Spacing at sheet edge = ",
						UnitsHelper.UnitSystem.MMValToUnitValStr(nestProblem.SheetSpacing),
						UnitsHelper.UnitSystem.CurrentUnitsLabel,
						Environment.NewLine,
						Environment.NewLine,
						"The comparison may not be valid if different values were used for the standard nest.",
						Environment.NewLine,
						Environment.NewLine,
						"Do you want to continue anyway?"
					});
					if (MessageBox.Show(text2, "Nest Comparison - Part and Sheet Spacing Not Known", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
					{
						return;
					}
				}
				UsageTracker.TrackEvent("UP_Compare_Launching");
				this.compareOpen = true;
				// The window is modal, so this handler returns only after the comparison closes.
				// compareOpen is set just before it opens.
				new NestingComparisonWindow(nestProblem, result, "Standard", this.angleDirectionControl.GetDirection())
				{
					StartPosition = FormStartPosition.CenterParent
				}.ShowDialog(this);
			}
		}

		/// <summary>
		/// Picks the latest standard nest if it has results, otherwise the current problem. Returns
		/// the last result of that problem, or null if there is none. Returns true only when the
		/// chosen problem has at least one part and one sheet.
		/// </summary>
		private bool TryGetStandardNest(out NestProblem nestProblem, out Result result)
		{
			nestProblem = this.latestNestProblem;
			result = null;
			if (this.latestNestProblem != null && this.latestNestProblem.Results.Count > 0)
			{
				result = this.latestNestProblem.Results[this.latestNestProblem.Results.Count - 1];
				// A start time later than the newest result cannot be right, so it is moved to 20
				// seconds before the first result. For example, if the first result is stamped at
				// t, StartTime becomes t − 20 s.
				if (this.latestNestProblem.StartTime > result.TimeStampDateTime)
				{
					this.latestNestProblem.StartTime = this.latestNestProblem.Results[0].TimeStampDateTime.AddSeconds(-20.0);
				}
			}
			else
			{
				nestProblem = this.currentProblem;
				if (nestProblem != null)
				{
					if (nestProblem.Results.Count == 0)
					{
						// With no results there is nothing to anchor to, so the start time is
						// reset to DateTime.MinValue.
						nestProblem.StartTime = DateTime.MinValue;
					}
					else
					{
						nestProblem.StartTime = nestProblem.Results[0].TimeStampDateTime.AddSeconds(-20.0);
					}
					if (this.currentProblem.Results.Count > 0)
					{
						result = this.currentProblem.Results[this.currentProblem.Results.Count - 1];
					}
				}
			}
			return nestProblem.Parts.Count != 0 && nestProblem.Sheets.Count != 0;
		}

		private void radButtonElementRenewSubscription_Click(object sender, EventArgs e)
		{
			this.license.RenewSubscription();
		}

		private void radButtonElementSwitchToStandardGrid_Click(object sender, EventArgs e)
		{
			Settings.EditSettings.SimplifiedPartsGrid = true;
			this.ApplyPartsGridMode(Settings.EditSettings.SimplifiedPartsGrid);
		}

		private void radButtonElementSwitchToDetailedGrid_Click(object sender, EventArgs e)
		{
			Settings.EditSettings.SimplifiedPartsGrid = false;
			this.ApplyPartsGridMode(Settings.EditSettings.SimplifiedPartsGrid);
		}

		/// <summary>
		/// Shows the Rotation group in simplified mode, and the Edit Angles button plus, if angle
		/// editing is allowed, the Edit Tilt button in detailed mode. The two switch buttons swap
		/// so that only the one leading to the other mode is visible. The mode is then stored, and
		/// the browser's columns are updated to match.
		/// </summary>
		private void ApplyPartsGridMode(bool simplified)
		{
			if (simplified)
			{
				this.radButtonElementSwitchToStandardGrid.Visibility = ElementVisibility.Collapsed;
				this.radButtonElementSwitchToDetailedGrid.Visibility = ElementVisibility.Visible;
				this.radRibbonBarGroupRotation.Visibility = ElementVisibility.Visible;
				this.radButtonElementEditTilt.Visibility = ElementVisibility.Collapsed;
				this.radButtonElementEditAngles.Visibility = ElementVisibility.Collapsed;
			}
			else
			{
				this.radButtonElementSwitchToStandardGrid.Visibility = ElementVisibility.Visible;
				this.radButtonElementSwitchToDetailedGrid.Visibility = ElementVisibility.Collapsed;
				this.radRibbonBarGroupRotation.Visibility = ElementVisibility.Collapsed;
				if (this.allowAngleEdit)
				{
					this.radButtonElementEditTilt.Visibility = ElementVisibility.Visible;
				}
				else
				{
					this.radButtonElementEditTilt.Visibility = ElementVisibility.Collapsed;
				}
				this.radButtonElementEditAngles.Visibility = ElementVisibility.Visible;
			}
			Settings.EditSettings.SimplifiedPartsGrid = simplified;
			// The last argument is true when any filler-part strategy above None is selected, so
			// that column visibility can depend on it.
			this.shapeBrowser1.SetColumnVisibility(Settings.EditSettings.SimplifiedPartsGrid, this.allowAngleEdit, Settings.NestSettings.FillerPartStrategy > (int)FillerPartStrategy.None);
			this.shapeBrowser1.Focus();
		}

		private void radDropDownListTheme_SelectedIndexChanged(object sender, PositionChangedEventArgs e)
		{
			// An index of -1 means nothing is selected. The item's Tag holds the theme name, which
			// is applied to the whole application and saved in the UI settings.
			if (this.radDropDownListTheme.SelectedIndex != -1)
			{
				string text = this.radDropDownListTheme.SelectedItem.Tag as string;
				ThemeResolutionService.ApplicationThemeName = text;
				Settings.AppUISettings.Theme = text;
			}
		}

		private void pictureBoxVideo_Click(object sender, EventArgs e)
		{
			Process.Start("http://support.example/support/solutions/articles/8000018475");
			// Puts the normal play image back after the link opens, because the pressed image from
			// MouseEnter would otherwise stay.
			this.pictureBoxPlay.Image = ResourceAccessor.playbutton;
		}

		private void pictureBoxVideo_MouseEnter(object sender, EventArgs e)
		{
			this.pictureBoxPlay.Image = ResourceAccessor.playbuttonpressed;
		}

		private void pictureBoxVideo_MouseLeave(object sender, EventArgs e)
		{
			this.pictureBoxPlay.Image = ResourceAccessor.playbutton;
		}

		private void backstageButtonItemEmailSupport_Click(object sender, EventArgs e)
		{
			// Builds a mailto request whose subject line carries the product name and the serial
			// number in brackets.
			Process.Start(string.Concat(new string[]
			{
				"mailto:",
				GlobalStatic.ProgramInfo.supportInfoEmail,
				"?subject=",
				GlobalStatic.ProgramInfo.productName,
				" Question [",
				GlobalStatic.ProgramInfo.serialNo,
				"]"
			}));
		}

		/// <summary>
		/// Rows are drawn unfilled on solid black with no border width, so the stats grid blends
		/// into its dark background. CellFormatting does the same for each cell.
		/// </summary>
		private void radGridViewPartStats_RowFormatting(object sender, RowFormattingEventArgs e)
		{
			e.RowElement.DrawFill = false;
			e.RowElement.BackColor = Color.Black;
			e.RowElement.GradientStyle = GradientStyles.Solid;
			e.RowElement.BorderWidth = 0f;
		}

		private void radGridViewPartStats_CellFormatting(object sender, CellFormattingEventArgs e)
		{
			e.CellElement.DrawFill = false;
			e.CellElement.BackColor = Color.Black;
			e.CellElement.GradientStyle = GradientStyles.Solid;
		}

		private void FillPartStats(List<Tuple<string, string, string>> stats)
		{
			// Clears the grid first, so each call replaces the stats with one row per tuple, in
			// list order.
			this.radGridViewPartStats.Rows.Clear();
			foreach (Tuple<string, string, string> tuple in stats)
			{
				this.radGridViewPartStats.Rows.Add(new object[]
				{
					tuple.Item1,
					tuple.Item2,
					tuple.Item3
				});
			}
		}

		private void NoOp()
		{
		}

		/// <summary>
		/// Creates the adapter on first use and then reuses the same instance for the install
		/// checks and the imports below.
		/// </summary>
		private SE2DNestingAdapter.SE2DNestingAdapter GetSolidEdgeAdapter()
		{
			if (this.nestingAdapter == null)
			{
				this.nestingAdapter = new SE2DNestingAdapter.SE2DNestingAdapter();
			}
			return this.nestingAdapter;
		}

		private IFileConverter[] GetSolidEdgeConverters()
		{
			// Returns null unless the support setting is on and the adapter reports an installed
			// CAD package. Callers check the same condition first.
			if (!Persister.GetSettingBoolean("NestFab", "SolidEdgeSupport", false) || !this.GetSolidEdgeAdapter().HasSolidEdgeInstalled())
			{
				return null;
			}
			return new IFileConverter[]
			{
				new SolidEdgeFileConverter.SolidEdgeFileConverter()
			};
		}

		private void radButtonElementImportSolidEdge_Click(object sender, EventArgs e)
		{
			if (Persister.GetSettingBoolean("NestFab", "SolidEdgeSupport", false) && this.GetSolidEdgeAdapter().HasSolidEdgeInstalled())
			{
				this.shapeBrowser1.ImportParts(null, false, this.GetSolidEdgeConverters());
				return;
			}
			MessageBox.Show("Solid Edge must be installed to import Solid Edge files.");
		}

		private void radButtonElementExportSolidEdge_Click(object sender, EventArgs e)
		{
			if (!Persister.GetSettingBoolean("NestFab", "SolidEdgeSupport", false) || !this.GetSolidEdgeAdapter().HasSolidEdgeInstalled())
			{
				MessageBox.Show("Solid Edge must be installed to export files to Solid Edge.");
				return;
			}
			// With no selected result there is nothing to export, so the click does nothing.
			if (this.layout1.ResultsBrowser.SelectedResult == null)
			{
				return;
			}
			// The selected result is cloned, so arranging the layouts for export leaves the result
			// shown in the browser untouched.
			Result result = this.layout1.ResultsBrowser.SelectedResult.Clone();
			if (Settings.NestSettings.SheetGap >= 0.0)
			{
				Result.ArrangeLayouts(result, LayoutDirection.Horizontal, NestingStrategy.Sequential);
			}
			string[] array = DxfExportControl.ShowExportDialog(result, base.Parent, false, Path.GetTempPath() + "solid edge nest.dxf", "", true, false);
			// Import errors are reported to the user rather than thrown, so execution always
			// reaches the loop that deletes the temporary DXF files.
			try
			{
				this.GetSolidEdgeAdapter().ImportMultipleDXFFiles(array);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Solid Edge Export", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			string[] array2 = array;
			for (int i = 0; i < array2.Length; i++)
			{
				string path = array2[i];
				File.Delete(path);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The unit system keeps a reference to this form's handler through its event, so
				// the handler is removed here to keep the disposed form from being kept alive or
				// called back.
				UnitsHelper.UnitSystem.OnUnitsChanged -= this.RefreshSpacingDisplays;
			}
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
