/*
 * Supplier list view model that can narrow its list to one field of expertise. The selection
 * command opens a picker dialog and, when it is confirmed, stores the chosen field. The remove
 * command sets the selection back to null. Each change of the selection clears Items.
 * GetBaseSelectCommand reads the selection to add or leave out the join and filter, so the next
 * query follows the current choice.
 */
using de.BrileTia.WELDELIO.WWS.Objects;

using System.Windows.Input;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.UI;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  internal class LieferantListViewModel : PersonenListViewModel<Lieferant>
  {
    private RelayICommand _RemoveSelectLieferantenFachgebietCommand;

    private LieferantenFachgebiet _SelectedLieferantenFachgebiet;
    private RelayICommand _SelectLieferantenFachgebietCommand;

    public ICommand RemoveSelectLieferantenFachgebietCommand
    {
      get
      {
        if (_RemoveSelectLieferantenFachgebietCommand == null)
          _RemoveSelectLieferantenFachgebietCommand = new RelayICommand((p) => { SelectedLieferantenFachgebiet = null; });

        return _RemoveSelectLieferantenFachgebietCommand;
      }
    }

    public LieferantenFachgebiet SelectedLieferantenFachgebiet
    {
      get => _SelectedLieferantenFachgebiet;
      set
      {
        _SelectedLieferantenFachgebiet = value;
        RaisePropertyChanged("SelectedLieferantenFachgebiet");
        // Items is cleared on every assignment, even of the same value, because the query's filter
        // depends on this selection.
        Items = null;
      }
    }

    public ICommand SelectLieferantenFachgebietCommand
    {
      get
      {
        if (_SelectLieferantenFachgebietCommand == null)
          _SelectLieferantenFachgebietCommand = new RelayICommand((p) =>
                                                                  {
                                                                    var dlg = new LieferantenFachgebietAuswahl(null);
                                                                    // ShowDialog returns a nullable bool and only true
                                                                    // changes the selection, so cancelling keeps the
                                                                    // current field.
                                                                    if (dlg.ShowDialog() == true)
                                                                      SelectedLieferantenFachgebiet = dlg.SelectedItem;
                                                                  }
                                                                 );
        return _SelectLieferantenFachgebietCommand;
      }
    }

    /// <summary>
    /// With a field of expertise selected, suppliers are inner-joined to their assignments and
    /// limited to its ID, so suppliers without that field drop out. With no selection, the base
    /// query is returned as it is.
    /// </summary>
    protected override Data.SQL.Builder.SelectBuilder GetBaseSelectCommand()
    {
      var select = base.GetBaseSelectCommand();
      if (SelectedLieferantenFachgebiet != null)
      {
        // The previous From becomes the left side of the join, so any joins the base query already
        // has are kept.
        select.From = new Data.SQL.Builder.JoinBuilder() { Left = select.From, Join = Data.SQL.Builder.Join.Inner, Right = Data.SQL.Builder.TableName.FromMappableObject<LieferantFachgebietZuordnung>(),
                                                           On = Data.SQL.Builder.FieldComparer.FromMappableObject<Lieferant, LieferantFachgebietZuordnung>("ID", Data.SQL.Builder.Operator.Equal, nameof(LieferantFachgebietZuordnung.IDLieferant)) };

        // The field ID is added to the existing WHERE conditions as an AND term rather than
        // replacing them.
        select.GetWhereAsAnd().Add(Data.SQL.Builder.FieldValueComparer.FromMappableObject<LieferantFachgebietZuordnung>(nameof(LieferantFachgebietZuordnung.IDFachgebiet), Data.SQL.Builder.Operator.Equal, SelectedLieferantenFachgebiet.ID));
      }

      return select;
    }
  }
}
