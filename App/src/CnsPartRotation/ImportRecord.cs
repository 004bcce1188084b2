/*
 * Holds one grid row as values keyed by column name and reads them back as typed values. SetValue
 * adds a key or overwrites it. HasAllColumns checks that an importer's Columns keys are all
 * present and non-null. The getters return a default when a key is absent or its value has the
 * wrong type.
 */
using AngleSelection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CnsPartRotation
{
    internal sealed class ImportRecord
    {
        internal bool HasAllColumns(GridGeometryImporter form)
        {
            foreach (var key in form.Columns)
            {
                if (dict.ContainsKey(key) == false || dict[key] == null)
                {
                    return false;
                }
            }

            return true;
        }

        internal void SetValue(string key, object value)
        {
            if (dict.Keys.Contains(key) == false)
            {
                dict.Add(key, value);
            }
            else
            {
                dict[key] = value;
            }
        }

        /// <summary>
        /// Only a boxed decimal converts. A boxed double, int or string fails the as-cast and
        /// yields defaultValue.
        /// </summary>
        internal double GetDouble(string key, double defaultValue = -99999999.0)
        {
            if (dict.Keys.Contains(key) == false)
                return defaultValue;

            decimal? val = dict[key] as decimal?;

            return val == null ? defaultValue : (double)((decimal)val);
        }

        internal int GetInt(string key, int defaultValue = -999999999)
        {
            if (dict.Keys.Contains(key) == false)
                return defaultValue;
            decimal? val = dict[key] as decimal?;

            // The decimal-to-int cast truncates toward zero, so 2.7 gives 2. It throws
            // OverflowException for values outside the int range.
            return val == null ? defaultValue : (int)((decimal)val);
        }

        /// <summary>
        /// When the key is present but its value is not a string, this returns null rather than
        /// defaultValue.
        /// </summary>
        internal string GetString(string key, string defaultValue = "Not Present")
        {
            return dict.Keys.Contains(key) == false ? defaultValue : (dict[key] as string);
        }

        Dictionary<string, object> dict = new Dictionary<string, object>();
    }
}
