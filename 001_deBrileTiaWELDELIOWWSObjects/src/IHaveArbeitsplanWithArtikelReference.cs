namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// A work plan that belongs to an article, so the article's default plan can be loaded.
    /// </summary>
    public interface IHaveArbeitsplanWithArtikelReference : IHaveArbeitsplan, IHaveArtikelID
    {
    }
}
