/*
 * Customer list view model that takes all its list behaviour unchanged from PersonenListViewModel.
 */
using de.BrileTia.WELDELIO.WWS.Objects;

using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.UI;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  internal class KundenListViewModel : PersonenListViewModel<Kunde>
  {
  }
}
