/*
 * Defines the contract a file converter meets: its extensions and dialog filter, a batch Convert
 * that returns path-and-int pairs along with errors, and a per-file progress event.
 */
using System.Collections.Generic;

namespace Import
{
    public delegate void FileConverted(string action, string fileName);

    public interface IFileConverter
    {
        string[] GetSupportedInputFileExtensions();
        string GetSupportedTargetFileExtension();
        IEnumerable<(string, int)> Convert(IEnumerable<string> supportedSourcefilePaths, string tempOutputDirectory, out List<string> errors, object parentDialog = null);
        string GetFileDialogFilter();
        event FileConverted OnFileConverted;

        string Name { get; }
    }
}
