namespace de.BrileTia.Metro.Dialogs.ImportExport
{
    /// <summary>
    /// The import window's own part of its saved window state (it holds nothing yet).
    /// </summary>
    public class CSVImportSaveWindowStatesSettings
    {
    }
}
