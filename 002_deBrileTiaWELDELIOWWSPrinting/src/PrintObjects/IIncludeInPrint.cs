namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    /// <summary>
    ///     Interface um zu bestimmen ob Elemnte im Dokument mit gedruckt werden sollen oder nicht.
    /// </summary>
    public interface IIncludeInPrint
    {
        /// <summary>
        /// False keeps the element out of the printed document.
        /// </summary>
        bool IncludeInPrint { get; set; }
    }
}
