namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public interface IHaveTextBausteinBlock
    {
        /// <summary>
        /// Liefert die blockspezifischen <see cref="TextBausteinBlock"/>
        /// </summary>
        TextBausteinBlock TextBausteinBlock { get; }
    }
}
