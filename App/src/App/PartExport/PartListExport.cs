/*
 * Exports a list of imported parts either as a delimited text report or through a DXF export
 * dialog. WriteCsvReport builds one header row and then one row per part, joining fields with the
 * current culture's list separator and quoting names that need it, and writes the finished text to
 * a file. ShowDxfExportDialog first renames the parts in place so that no two names match, then
 * hands the geometry and those names to the dialog.
 */
using System;
using System.Collections.Generic;
using AtlasManaged;
using Comparers;
using System.IO;
using UnitsHelper;
using System.Text;
using System.Globalization;

namespace App.PartExport
{
    static class PartListExport
    {
        public static void WriteCsvReport(List<ImportedGeometryInfo> geometry, string saveFilePath)
        {
            StringBuilder content = new StringBuilder();

            // Taken from the current culture, so a culture whose list separator is ';' gets
            // ';'-delimited output; EscapeSeperators checks the same value.
            string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

            // add headers
            content.AppendLine(String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}", listSeparator, "Name", "Dim X", "Dim Y", "Area", "Cut Distance", "Entry Points", "Quantity"));

            foreach (AtlasManaged.ImportedGeometryInfo part in geometry)
            {
                string name = EscapeSeperators(part.Name);
                int numberOfLeads = 1;    // by default open paths need 1 lead

                // A ManagedShape needs one lead per member, so a shape with 3 members reports 3
                // entry points.
                if (part.LayeredGeometry.NestGeometry is AtlasManaged.ManagedShape)
                {
                    numberOfLeads = ((AtlasManaged.ManagedShape)part.LayeredGeometry.NestGeometry).Members.Count;
                }

                content.AppendLine(String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}",
                    listSeparator,
                    name,
                    part.LayeredGeometry.XDim,
                    part.LayeredGeometry.YDim,
                    UnitSystem.ConvertAreaInMM2ToUnitStr(part.LayeredGeometry.NestGeometry.Area),
                    UnitSystem.MMValToUnitValStr(part.LayeredGeometry.NestGeometry.PerimeterLength),
                    numberOfLeads,
                    part.LayeredGeometry.NestGeometry.Quantity));
            }

            string result = content.ToString();

            // File.CreateText replaces any existing file at this path.
            using (TextWriter tw = File.CreateText(saveFilePath))
            {
                tw.Write(result);
            }
        }

        private static string EscapeSeperators(string value)
        {
            // Names holding the separator, a quote or a line break are wrapped in quotes, and
            // inner quotes are doubled, e.g. a"b becomes "a""b".
            if (value.Contains(CultureInfo.CurrentCulture.TextInfo.ListSeparator) || value.Contains("\"") || value.Contains("\r") || value.Contains("\n"))
            {
                StringBuilder result = new StringBuilder();
                result.Append("\"");
                foreach (char c in value)
                {
                    result.Append(c);
                    if (c == '"') result.Append("\"");
                }
                result.Append("\"");
                return result.ToString();
            }

            return value;
        }

        public static void ShowDxfExportDialog(List<ImportedGeometryInfo> geometry)
        {
            // This renames parts in place, and the returned list matches the geometry by index.
            List<string> uniqueGeometryNames = MakeNamesUnique(geometry);

            DxfExportPart exporter = new DxfExportPart(geometry, uniqueGeometryNames);
            exporter.ShowDialog();
        }

        public static List<string> MakeNamesUnique(List<ImportedGeometryInfo> geometry)
        {
            List<string> usedNames = new List<string>();

            foreach (AtlasManaged.ImportedGeometryInfo part in geometry)
            {
                if (string.IsNullOrEmpty(part.Name))
                {
                    part.Name = "Part";
                }

                string baseName = part.Name;
                int suffix = 2;

                // Repeated names get counting suffixes: Bolt, Bolt, Bolt becomes Bolt, Bolt(2),
                // Bolt(3).
                while (usedNames.Contains(part.Name))
                {
                    part.Name = baseName + "(" + suffix.ToString() + ")";
                    suffix++;
                }

                usedNames.Add(part.Name);
            }

            return usedNames;
        }
    }
}
