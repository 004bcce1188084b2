namespace CadLayerSelection
{
    internal delegate void FilesExistHandler(bool bFilesExist);

    public delegate void StoppedHandler(string informationAboutRunForDiagnostic);

    /// <summary>
    /// Off is zero, so a default SeparatingLinesState value is Off.
    /// </summary>
    public enum SeparatingLinesState
    {
        Off = 0,
        On = 1
    }
}
