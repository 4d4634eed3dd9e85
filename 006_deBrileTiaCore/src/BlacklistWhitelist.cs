namespace de.BrileTia.Core
{
	/// <summary>
	/// Lists von Listen.
	/// </summary>
	public enum BlacklistWhitelist
	{
		/// <summary>
		/// Verbotsliste.
		/// </summary>
		Blacklist = 0,

		/// <summary>
		/// Erlaubnisliste.
		/// </summary>
		Whitelist = 1,
	}
}
