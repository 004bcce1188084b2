/*
 * Declares callbacks for a removed material and for the current sheet, and a file-handler contract
 * that can test and perform an import.
 */
using AtlasManaged;
using System.Windows;

namespace App.Resources
{
    public delegate void MaterialRemovedHandler(MaterialThickness mat);

    internal delegate void CurrentSheetCallback(LayeredSheet currentSheet);

    internal interface IFileHandler
    {
        bool CanImport(Import.ImportFile importFile);
        bool Import(Import.ImportFile importFile);
    }
}
