using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.Filter;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    /// <summary>
    /// Filter of the user list; binds to the UserListEditViewModel in its DataContext.
    /// </summary>
    class BenutzerBearbeitenFilter : FilterPanel
    {
        public BenutzerBearbeitenFilter()
        {
            AddCheck("isEnabled", nameof(UserListEditViewModel.IsEnabledFilter), true);
        }
    }
}
