/*
 * Applies the app's selected theme to a form: the control is registered with a Janus
 * VisualStyleManager, whose default scheme becomes the theme name, and an OfficeFormAdorner gets
 * the matching Office 2007 scheme. For "Custom", a colour parsed from a comma-separated setting
 * goes to both the adorner and a manager scheme named "Custom".
 */
using ColourScheme;
using Janus.Windows.Common;
using Janus.Windows.Ribbon;
using System.Drawing;
using System.Windows.Forms;

namespace App.Geometry.Proximity
{
    static class ThemeHelper
    {
        public static Color GetCustomColour()
        {
            // Decode string
            string[] Colours = Settings.Colours.CustomColour.Split(',');
            // Needs three integer parts, red, green, blue; "10,20,30" gives an opaque colour
            // (10,20,30). Fewer parts, non-numbers or values outside 0–255 throw.
            return Color.FromArgb(int.Parse(Colours[0]), int.Parse(Colours[1]), int.Parse(Colours[2]));
        }

        public static void ApplyColourScheme(VisualStyleManager janusStyle, OfficeFormAdorner customFormAdorner, Control thisForm)
        {
            janusStyle.AddControl(thisForm, true);

            janusStyle.DefaultColorScheme = ColourScheme.ColourScheme.GSTheme;

            // Any other theme name leaves the adorner's scheme unchanged.
            switch (ColourScheme.ColourScheme.GSTheme)
            {
                case "Blue":
                    customFormAdorner.Office2007ColorScheme = Janus.Windows.Ribbon.Office2007ColorScheme.Blue;
                    break;

                case "Silver":
                    customFormAdorner.Office2007ColorScheme = Janus.Windows.Ribbon.Office2007ColorScheme.Silver;
                    break;

                case "Black":
                    customFormAdorner.Office2007ColorScheme = Janus.Windows.Ribbon.Office2007ColorScheme.Black;
                    break;

                case "Custom":
                    customFormAdorner.Office2007ColorScheme = Janus.Windows.Ribbon.Office2007ColorScheme.Custom;
                    customFormAdorner.Office2007CustomColor = GetCustomColour();

                    // The scheme is added only on first use, so repeated calls reuse it.
                    if (!janusStyle.ColorSchemes.Contains("Custom"))
                    {
                        janusStyle.ColorSchemes.Add(new JanusColorScheme("Custom"));
                        janusStyle.ColorSchemes["Custom"].VisualStyle = Janus.Windows.Common.VisualStyle.Office2007;
                    }

                    // Set Custom theme colour
                    janusStyle.ColorSchemes["Custom"].Office2007CustomColor = GetCustomColour();
                    janusStyle.ColorSchemes["Custom"].Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Custom;
                    break;
            }
        }
    }
}
