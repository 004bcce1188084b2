/*
 * Edits four nesting settings: part spacing, sheet spacing, flexible priorities and common-lining
 * mode. Load fills the controls from Settings.NestSettings, and every later edit writes straight
 * back to those settings, so there is no separate apply step. Spacings are kept in millimetres and
 * shown in the current display units. Once loaded, a units-change event rewrites both spacing
 * boxes from the cached millimetre values.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using AtlasManaged;
using Resources;
using UnitsHelper;

namespace App.Resources
{
    sealed partial class NestLayoutSettings : UserControl
    {
        private NestProblem nestProblem;
        /// <summary>
        /// This flag is set at the end of Load. Until then UpdateUnits returns at once, so a units
        /// change before loading does not write into the boxes.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// These are cached millimetre values, updated only when the matching box parses. Because
        /// Setup assigns the box text, TextChanged fires during load and fills these caches from
        /// the formatted text.
        /// </summary>
        private double partSpacing;
        private double sheetSpacing;

        public NestLayoutSettings()
        {
            InitializeComponent();
            UnitSystem.OnUnitsChanged += new UnitSystem.UnitsChanged(UpdateUnits);
            // Unsubscribing on dispose stops the static UnitSystem event from keeping this control
            // alive or calling into it afterwards. A new delegate for the same method and target
            // removes the earlier one, because delegates compare by target and method.
            this.Disposed += delegate { UnitSystem.OnUnitsChanged -= new UnitSystem.UnitsChanged(UpdateUnits); };
        }

        private void UpdateUnits(UnitSystem.UnitType oldUnits, UnitSystem.UnitType newUnits, UnitConverter converter)
        {
            if (!this.isLoaded)
            {
                return;
            }
            // Setting Text raises TextChanged, which parses the reformatted string back into the
            // cached spacing and the settings.
            this.labelUnits.Text = UnitSystem.CurrentUnitsLabel;
            this.textBoxPartSpacing.Text = UnitSystem.MMValToUnitValStr(partSpacing, 3);
                this.textBoxSheetSpacing.Text = UnitSystem.MMValToUnitValStr(sheetSpacing, 3);
        }

        private void NestLayoutSettings_Load(object sender, EventArgs e)
        {
            // This skips reading settings while the designer hosts the control.
            if (DesignMode) return;

            Setup();
            // Any theme name other than these three leaves the tooltip colour scheme at its
            // default.
            switch (ColourScheme.ColourScheme.GSTheme)
            {
                case "Blue":
                    janusSuperTip.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Blue;
                    break;

                case "Silver":
                    janusSuperTip.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Silver;
                    break;

                case "Black":
                    janusSuperTip.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Black;
                    break;
            }
            labelUnits.Text = UnitSystem.CurrentUnitsLabel;
            isLoaded = true;
        }

        private void Setup()
        {
            this.textBoxPartSpacing.Text = UnitSystem.MMValToUnitValStr(Settings.NestSettings.MinSpacing, 3);
            this.textBoxSheetSpacing.Text = UnitSystem.MMValToUnitValStr(Settings.NestSettings.SheetSpacing, 3);
            this.uiCheckBoxFlexiblePriorities.Checked = Settings.NestSettings.FlexiblePriorities;
            // The saved choice is restored only if Items.Contains reports it. Otherwise the box
            // falls back to the None string.
            if (uiComboBoxCommonLining.Items.Contains(Settings.NestSettings.CommonLining))
            {
                this.uiComboBoxCommonLining.Text = Settings.NestSettings.CommonLining;
                return;
            }
            this.uiComboBoxCommonLining.Text = GeneralStrings.General_Str_None;
        }

        public NestProblem NestProblem
        {
            set
            {
                nestProblem = value;
            }
            get { return nestProblem; }
        }

        public double PartSpacing
        {
            get { return partSpacing; }
        }

        public double SheetSpacing
        {
            get { return sheetSpacing; }
        }

        public bool FlexiblePriorities
        {
            get { return this.uiCheckBoxFlexiblePriorities.Checked; }
        }

        public int CommonLineMode
        {
            get { return (int)uiComboBoxCommonLining.SelectedValue; }
        }

        private void textBoxPartSpacing_TextChanged(object sender, EventArgs e)
        {
            double valUnit; 
            // Unparsable text, such as an empty box while typing, leaves both the cache and the
            // setting unchanged. TryParse uses the current culture.
            if (double.TryParse(this.textBoxPartSpacing.Text, out valUnit))
            {
                partSpacing = UnitSystem.UnitValToMMVal(valUnit);
                Settings.NestSettings.MinSpacing = partSpacing;
            }
        }

        private void textBoxSheetSpacing_TextChanged(object sender, EventArgs e)
        {
            double valUnit;
            if (double.TryParse(this.textBoxSheetSpacing.Text, out valUnit))
            {
                sheetSpacing = UnitSystem.UnitValToMMVal(valUnit);
                Settings.NestSettings.SheetSpacing = sheetSpacing;
            }
        }

        private void uiCheckBoxFlexiblePriorities_CheckedChanged(object sender, EventArgs e)
        {
            Settings.NestSettings.FlexiblePriorities = uiCheckBoxFlexiblePriorities.Checked;
        }

        private void uiComboBoxCommonLining_SelectedItemChanged(object sender, EventArgs e)
        {
            // This stores the item's display text, the same form that Setup looks for when
            // loading.
            Settings.NestSettings.CommonLining = uiComboBoxCommonLining.SelectedItem.Text;
        }
    }
}
