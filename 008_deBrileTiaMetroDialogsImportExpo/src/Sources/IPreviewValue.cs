namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    /// <summary>
    /// A short sample text that shows what a source, transformation or aggregator does.
    /// </summary>
    public interface IPreviewValue
    {
        object PreviewValue { get; }
    }
}
