/*
 * Backs the create and edit screen for an article (Artikel): it adds supplier, quantity-unit and
 * drawing commands, manages lists of parent and child article links, and checks for duplicate
 * identifiers before saving. The base class runs the load and save cycle through PreLoad,
 * PostLoad, PreSave and PostSave. PreLoad drops the link lists, and PostLoad rebuilds them for the
 * loaded item's ID. NeuVonAktuellemArtikelCommand stores the current item in NewItemTemplate
 * before running NeuCommand, and GetNewEmptyItem copies that template into the next empty item and
 * then clears it. After a save, the item is handed to OnSaveCallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  internal class ArtikelErstellenBearbeitenViewModel : ArtikelErstellenBearbeitenViewModelBase<Artikel>
  {
    private RelayICommand _ChangeStandartLieferantCommand;
    private MengeneinheitListEditViewModel _MengeneinheitenListEditViewModel;
    private RelayICommand _NeuVonAktuellemArtikelCommand;
    private ArtikelLinkListEditViewModel _Oberartikel;
    private RelayICommand _RemoveStandartLieferantCommand;
    private RelayICommand _ShowDrawingCommand;
    private ArtikelLinkListEditViewModel _Unterartikel;

    public ICommand ChangeStandartLieferantCommand
    {
      get
      {
        // Created on first access. On confirm, the picker writes both the supplier ID and its
        // name, so the displayed name stays in step with the stored ID; cancelling leaves the item
        // unchanged.
        if (_ChangeStandartLieferantCommand == null)
          _ChangeStandartLieferantCommand = new RelayICommand(p => Item != null, p =>
          {
            var dlg = new LieferantAuswahl();

            if (dlg.ShowDialog() == true)
            {
              Item.StandartLieferant = dlg.SelectedItem.ID;
              Item.StandartLieferantName = dlg.SelectedItem.Name;
            }
          });
        return _ChangeStandartLieferantCommand;
      }
    }

    public MengeneinheitListEditViewModel MengeneinheitenListEditViewModel
    {
      get
      {
        // Created once on first access, with the create-new-entry row added and ItemAddedEvent
        // wired, so a unit created from this list becomes the edited item's unit.
        if (_MengeneinheitenListEditViewModel == null)
        {
          _MengeneinheitenListEditViewModel = new MengeneinheitListEditViewModel();
          _MengeneinheitenListEditViewModel.AddCreateNewEntryEntry();
          _MengeneinheitenListEditViewModel.ItemAddedEvent += MengeneinheitenListEditViewModel_ItemAddedEvent;
        }
        return _MengeneinheitenListEditViewModel;
      }
    }

    public ICommand NeuVonAktuellemArtikelCommand
    {
      get
      {
        // Runs only when NeuCommand could run and an item is open. The template must be set before
        // NeuCommand executes so that GetNewEmptyItem can pick it up.
        if (_NeuVonAktuellemArtikelCommand == null)
          _NeuVonAktuellemArtikelCommand = new RelayICommand(p => NeuCommand.CanExecute(p) && Item != null, p =>
          {
            NewItemTemplate = this.Item;
            NeuCommand.Execute(p);
          });
        return _NeuVonAktuellemArtikelCommand;
      }
    }


    /// <summary>
    /// One-shot source for GetNewEmptyItem: NeuVonAktuellemArtikelCommand sets it, and it is reset
    /// to null once used.
    /// </summary>
    public Artikel NewItemTemplate { get; private set; }

    public ArtikelLinkListEditViewModel Oberartikel
    {
      get => _Oberartikel;
      set
      {
        _Oberartikel = value;
        RaisePropertyChanged(nameof(Oberartikel));
      }
    }

    /// <summary>
    /// PostSave invokes this with the saved item; when it is null, no one is notified.
    /// </summary>
    public Action<Artikel> OnSaveCallback 
    { get; set; }

    public ICommand RemoveStandartLieferantCommand
    {
      get
      {
        // Enabled only while a supplier is set; it clears the ID and the display name together.
        if (_RemoveStandartLieferantCommand == null)
          _RemoveStandartLieferantCommand = new RelayICommand(p => Item != null && Item.StandartLieferant.HasValue, p =>
          {
            Item.StandartLieferant = null;
            Item.StandartLieferantName = null;
          });
        return _RemoveStandartLieferantCommand;
      }
    }

    public ICommand ShowDrawingCommand
    {
      get
      {
        // Requires ID > 0, since new items carry ID 0, as PreSave also assumes. It opens the
        // drawing picker for this item and, on confirm, opens the chosen drawing in the drawing
        // editor.
        if (_ShowDrawingCommand == null)
          _ShowDrawingCommand = new RelayICommand(p => Item != null && Item.ID > 0, p =>
          {
            var dlg = new ZeichnungAuswahl(Item);
            if (dlg.ShowDialog() == true)
            {
              var win = new ZeichnungErstellenBearbeiten(dlg.SelectedItem, false);
              win.ShowDialog();
            }
          });
        return _ShowDrawingCommand;
      }
    }

    public ArtikelLinkListEditViewModel Unterartikel
    {
      get => _Unterartikel;
      set
      {
        _Unterartikel = value;
        RaisePropertyChanged(nameof(Unterartikel));
      }
    }

    protected override Artikel GetNewEmptyItem()
    {
      var item = base.GetNewEmptyItem();
      if (NewItemTemplate != null)
      {
        // The fresh item's ID is set aside and restored so that copying the template cannot
        // replace it. Clearing the template afterwards makes a later plain "new" start empty.
        var id = item.ID;
        item.UpdateWWSProperties(NewItemTemplate);
        item.ID = id;
        NewItemTemplate = null;
      }
      return item;
    }

    protected override void PostLoad(Artikel item)
    {
      base.PostLoad(item);
      // Both lists get the loaded item's ID and share GetArtikelLinkBlacklist as a callback, so
      // the exclusion list is built when they ask for it and reflects the links at that moment.
      Oberartikel = new ArtikelLinkListEditViewModel(ArtikelLinkListEditViewModel.ArtikelLinkViewModelTye.Oberartikel,
                                                     item.ID, GetArtikelLinkBlacklist);
      Unterartikel = new ArtikelLinkListEditViewModel(ArtikelLinkListEditViewModel.ArtikelLinkViewModelTye.Unterartikel,
                                                      item.ID, GetArtikelLinkBlacklist);
    }

    protected override void PostSave(Artikel item, ProgressDialog progress, System.Windows.Threading.Dispatcher dispatcher)
    {
      base.PostSave(item, progress, dispatcher);
      OnSaveCallback?.Invoke(item);
    }

    protected override void PreLoad()
    {
      base.PreLoad();
      // Dropping the old link lists before loading keeps the previous article's links from showing
      // while the next one loads.
      Oberartikel = null;
      Unterartikel = null;
    }

    protected override void PreSave(Artikel item, ProgressDialog progress, System.Windows.Threading.Dispatcher dispatcher)
    {
      // Builds an OR of equality checks on whichever of TeilKennzeichnung, Versorgungsnummer and
      // Sachnummer are filled, skipping blank ones; if all three are blank, no query runs.
      // Example: with only Sachnummer "A1" set, the condition is Sachnummer = 'A1'.
      IWhereBuilder where = new OrWhere();
      var orblock = where as OrWhere;
      if (!string.IsNullOrWhiteSpace(item.TeilKennzeichnung))
        orblock.Add(FieldValueComparer.FromMappableObject<Artikel>("TeilKennzeichnung", Operator.Equal, item.TeilKennzeichnung, true));
      if (!string.IsNullOrWhiteSpace(item.Versorgungsnummer))
        orblock.Add(FieldValueComparer.FromMappableObject<Artikel>("Versorgungsnummer", Operator.Equal, item.Versorgungsnummer, true));
      if (!string.IsNullOrWhiteSpace(item.Sachnummer))
        orblock.Add(FieldValueComparer.FromMappableObject<Artikel>("Sachnummer", Operator.Equal, item.Sachnummer, true));
      if (orblock.HasValues)
      {
        // For an existing item (ID not 0), the condition becomes (OR block) AND ID <> item.ID, so
        // the item does not match itself. New items have ID 0 and need no exclusion.
        if (item.ID != 0)
        {
          var andblock = new AndWhere();
          andblock.Add(where);
          andblock.Add(FieldValueComparer.FromMappableObject<Artikel>("ID", Operator.NotEqual, item.ID, true));
          where = andblock;
        }

        var sql = new SelectBuilder
                      {
                        Fields = Field.All,
                        From = TableName.FromMappableObject<Artikel>(),
                        Where = where
                      };
        // A match stops the save of a new item by throwing. For an existing item, the duplicate is
        // only reported in a message box owned by the progress window, and saving continues.
        if (ConnectionHandler.SqlExecuteMapAll<Artikel>(sql).Count > 0)
        {
          if (item.ID == 0)
            throw new InvalidOperationException(
              AppEx.AppFindString("productAlreadyExistsPartIDXSupplyNumberPartNumberZ", item.TeilKennzeichnung, item.Versorgungsnummer, item.Sachnummer));
          else
            MetroMessageBox.Show(
            AppEx.AppFindString("productExistsMultipleTimesPartIDXSupplyNumberPartNumberZ", item.TeilKennzeichnung, item.Versorgungsnummer, item.Sachnummer),
            AppEx.AppFindString("product"), MessageBoxButton.OK, MessageBoxImage.Asterisk, owner: progress?.Window);

        }
      }
      base.PreSave(item, progress, dispatcher);
    }

    /// <summary>
    /// Returns the items of both link lists plus the edited item itself.
    /// </summary>
    private IEnumerable<ArtikelBase> GetArtikelLinkBlacklist()
    {
      var retval = new List<ArtikelBase>();
      retval.AddRange(Unterartikel.Items);
      retval.AddRange(Oberartikel.Items);
      retval.Add(Item);
      return retval;
    }

    /// <summary>
    /// Makes the just-created unit the edited item's unit.
    /// </summary>
    private void MengeneinheitenListEditViewModel_ItemAddedEvent(object sender, Mengeneinheit e)
    {
      Item.MengeneinheitID = e.ID;
    }
  }
}
