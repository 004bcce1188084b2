/*
 * Holds application-wide colour settings as public, writable static fields, so any code can change
 * them while running, and parses comma-separated "r,g,b" text into a Color.
 */
using System;
using System.Drawing;

namespace ColourScheme
{
    public static class ColourScheme
    {
        /// <summary>
        /// // RGB is of format "255,255,255"
        /// </summary>
        public static System.Drawing.Color GetColorFromString(string rgb)
        {
            // Fewer than three parts make the reads below throw, and any parts after the third are
            // ignored.
            var parts = rgb.Split(new[] { ',' });
            // FromArgb rejects components outside 0–255, and the alpha is always opaque; for
            // example, "255,128,0" gives red 255, green 128, blue 0.
            return System.Drawing.Color.FromArgb(int.Parse((string)parts.GetValue(0)),
                                                 int.Parse((string)parts.GetValue(1)),
                                                 int.Parse((string)parts.GetValue(2)));
        }

        public static string GSTheme = "Blue";

        public static System.Drawing.Color GSCADBackground = Color.Black;          

        public static System.Drawing.Color GSCADGridLinesMajor = Color.LightGray;

        public static System.Drawing.Color GSCADGridLinesMinor = Color.DarkGray;

        public static System.Drawing.Color GSSheet = Color.SteelBlue;         
    
        public static System.Drawing.Color GSSheetOutline = Color.White;
      
        public static System.Drawing.Color GSSheetSelectedHighlight = Color.LightSlateGray;

        public static System.Drawing.Color GSPart = Color.Tomato;                  

        public static System.Drawing.Color GSFillerPart = Color.Tomato;

        public static System.Drawing.Color GSPartOutline = Color.White;

        public static System.Drawing.Color GSPartSelectedHighlight = Color.Tomato;

        public static bool GSKeepOriginalColors = true;     

        /// <summary>
        /// This is the default background as per the Picturebox OnPaint
        /// </summary>       
        public static Color OffWhite = Color.FromArgb(240, 240, 240);
        /// <summary>
        /// This is computed once at type initialisation, so it does not follow later changes to
        /// OffWhite.
        /// </summary>
        public static string OffWhiteString = ColorTranslator.ToHtml(OffWhite);

        public static Color GraphBackground = Color.Black;
        public static Color GraphGridLines = Color.Green;
    }
}
