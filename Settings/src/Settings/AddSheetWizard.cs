/*
 * Keeps the add-sheet wizard's remembered values: last sheet width and length, a default quantity,
 * and a list of standard sheet sizes. Every property reads from and writes to
 * PersistSettings.Persister under the "AddSheetWizard" section. The class has no fields, so
 * nothing is cached and each get goes back to the persister. The size list is the only non-plain
 * value: the setter packs it into one string and the getter parses it back into a fresh list.
 */
using GlobalStatic;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Settings
{
    public static class AddSheetWizard
    {
        public static double LastSheetWidth
        {
            get { return PersistSettings.Persister.GetSettingDouble("AddSheetWizard", "LastSheetWidth", 1000.0); }
            set { PersistSettings.Persister.StoreSettingDouble("AddSheetWizard", "LastSheetWidth", value); }
        }
        public static double LastSheetLength
        {
            get { return PersistSettings.Persister.GetSettingDouble("AddSheetWizard", "LastSheetLength", 1000.0); }
            set { PersistSettings.Persister.StoreSettingDouble("AddSheetWizard", "LastSheetLength", value); }
        }
        public static int DefaultSheetQuantity
        {
            get { return PersistSettings.Persister.GetSettingInteger("AddSheetWizard", "DefaultSheetQuantity", 100); }
            set { PersistSettings.Persister.StoreSettingInteger("AddSheetWizard", "DefaultSheetQuantity", value); }
        }
        /// <summary>
        /// Item1 is the length (the text before the "x") and Item2 is the width, which is the order
        /// the setter writes them. The getter builds a new list on every call, so changing the
        /// returned list stores nothing until it is assigned back.
        /// </summary>
        public static List<Tuple<double, double>> StandardSheetSizes
        {
            get
            {
                string sizestring = PersistSettings.Persister.GetSettingString("AddSheetWizard", "StandardSheets", "");
                List<Tuple<double, double>> retlist = new List<Tuple<double, double>>();
                // For example, "2500x1250|3000x1500|" splits into two pieces. The setter always
                // appends a trailing "|", which leaves an empty last piece, and RemoveEmptyEntries
                // drops it.
                string[] sizes = sizestring.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                foreach(var size in sizes)
                {
                    var xIndex = size.IndexOf("x");
                    double width = -1.0, length = -1.0;
                    // A piece is skipped, without failing the whole list, if it has no "x", if
                    // either side won't parse, or if either number is not positive. For example,
                    // "2500x1250" becomes (2500, 1250), while "-5x10" is dropped.
                    if (xIndex > -1)
                    {
                        var len = size.Substring(0, xIndex);
                        if (double.TryParse(size.Substring(xIndex + 1), NumberStyles.Any,CultureInfo.InvariantCulture, out width))
                            if(double.TryParse(len, NumberStyles.Any, CultureInfo.InvariantCulture, out length))
                                if(width>0.0 && length>0.0)
                                    retlist.Add(new Tuple<double, double>(length, width));
                    }
                }
                return retlist;
            }
            set
            {
                string stdString = "";
                // The invariant culture keeps "." as the decimal mark whatever the locale, which
                // matches the invariant parse in the getter. A null value throws at this foreach.
                foreach(var val in value)
                {
                    stdString += val.Item1.ToString(CultureInfo.InvariantCulture) + "x" + val.Item2.ToString(CultureInfo.InvariantCulture) + "|";
                }
                PersistSettings.Persister.StoreSettingString("AddSheetWizard", "StandardSheets", stdString);
            }
        }
    }
}
