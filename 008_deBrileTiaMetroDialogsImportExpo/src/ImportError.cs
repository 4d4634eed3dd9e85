namespace de.BrileTia.Metro.Dialogs.ImportExport
{
    /// <summary>
    /// Weight of a message: only <see cref="Error"/> blocks the import, warnings ask first.
    /// </summary>
    public enum ErrorType
    {
        Information,
        Warning,
        Error
    }

    /// <summary>
    /// A problem that a source, transformation or aggregator reports for a row or its settings.
    /// </summary>
    public class ImportError
    {
        public ImportError(ErrorType type, string message)
        {
            Type = type;
            Message = message;
        }

        public string Message { get; }
        public ErrorType Type { get; }
    }
}
