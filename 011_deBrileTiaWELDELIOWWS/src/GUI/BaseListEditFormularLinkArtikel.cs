/*
 * Lists and edits the links between one article (ArtikelID) and the articles above or below it,
 * stored as rows of ArtikelLinks. Typ decides which link column holds ArtikelID and which holds
 * the listed item's ID, and the select, insert, update and delete builders all follow that same
 * mapping. CreateNew asks the user for an article and a quantity and appends it after the highest
 * sort index. Two commands move an item one place in Items and then rewrite every SortIndex to the
 * database in a background transaction. The test subclasses fix Typ and load sample IDs from the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Helper;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Printing;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.WELDELIO.WWS.Testing;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  [NoTest]
  class ArtikelLinkListEditViewModel : ListEditViewModelBase<LinkArtikelBase, long>
  {
    /// <summary>
    /// Oberartikel lists the upper articles of ArtikelID, so link rows hold item.ID as Oberartikel
    /// and ArtikelID as Unterartikel; Unterartikel is the reverse. Any other value makes the
    /// builders throw NotSupportedException.
    /// </summary>
    public enum ArtikelLinkViewModelTye
    {
      Oberartikel,
      Unterartikel
    }

    /// <summary>
    /// Called each time CreateNew opens the selection dialog; a null result is replaced by an empty
    /// list.
    /// </summary>
    private readonly Func<IEnumerable<ArtikelBase>> getBlacklist;
    public ArtikelLinkListEditViewModel(ArtikelLinkViewModelTye typ, long artikelID, Func<IEnumerable<ArtikelBase>> getBlacklistFunc)
    {
      Typ = typ;
      ArtikelID = artikelID;
      getBlacklist = getBlacklistFunc;
    }

    public long ArtikelID { get; protected set; }

    protected override long? ParentID => ArtikelID;
    private ChangeSortIndexCommand _ChangeSortIndexDownCommand;
    public System.Windows.Input.ICommand ChangeSortIndexDownCommand
    {
      get
      {
        if (_ChangeSortIndexDownCommand == null)
        {
          // Created on first access and reused afterwards; offset +1 moves the item one position
          // toward the end of Items.
          _ChangeSortIndexDownCommand = new ChangeSortIndexCommand(this, 1);
        }
        return _ChangeSortIndexDownCommand;
      }
    }

    private ChangeSortIndexCommand _ChangeSortIndexUpCommand;
    public System.Windows.Input.ICommand ChangeSortIndexUpCommand
    {
      get
      {
        if (_ChangeSortIndexUpCommand == null)
        {
          // Offset -1 moves the item one position toward the start of Items.
          _ChangeSortIndexUpCommand = new ChangeSortIndexCommand(this, -1);
        }
        return _ChangeSortIndexUpCommand;
      }
    }

    public ArtikelLinkViewModelTye Typ { get; protected set; }

    public class ChangeSortIndexCommand : Core.UI.CommandBase<LinkArtikelBase>
    {
      public ChangeSortIndexCommand(ArtikelLinkListEditViewModel vModel, int offset)
      {
        // The dispatcher of the constructing thread is captured so that the event handlers below,
        // which may fire from the background task in Execute, run RaiseCanExecuteChange on that
        // thread; Invoke waits until it has run.
        var d = System.Windows.Threading.Dispatcher.CurrentDispatcher;
        this.ViewModel = vModel;
        // After a reload the positions and Count change, so both commands must re-check whether a
        // move is still possible.
        this.ViewModel.ItemsLoadedEvent += delegate(object sender, LoadedEventArgs e)
        {
          d.Invoke(new Action(
            delegate ()
            {
              RaiseCanExecuteChange();
            }));
        };
        // CanExecute depends on IsLoading, so every loading change re-evaluates it; this disables
        // moves while a renumbering is being written.
        this.ViewModel.IsLoadingChanged += delegate (Core.UI.IIsLoading sender, Core.LSGenericEventArgs<bool> e)
        {
          d.Invoke(new Action(
            delegate ()
            {
              RaiseCanExecuteChange();
            }));
        };
        Offset = offset;
      }

      public int Offset { get; }

      public ArtikelLinkListEditViewModel ViewModel { get; }

      /// <summary>
      /// Returns false while loading, when the item is not in Items, or when the target falls off
      /// either end. Example: with 3 items, the last one (index 2) with Offset +1 gives 3, which is
      /// not below Count 3, so it returns false.
      /// </summary>
      public override bool CanExecute(LinkArtikelBase parameter)
      {
        if (ViewModel.IsLoading)
        {
          return false;
        }
        if (TryGetIndex(parameter, out int index) == false)
        {
          return false;
        }

        int newIndex = index + Offset;
        if (newIndex < 0)
        {
          return false;
        }

        if (newIndex >= ViewModel.Items.Count)
        {
          return false;
        }

        return true;
      }

      /// <summary>
      /// Execute only checks that the item is still in Items and relies on CanExecute for the range
      /// of the target index.
      /// </summary>
      public override void Execute(LinkArtikelBase parameter)
      {
        if (TryGetIndex(parameter, out int index) == false)
        {
          return;
        }
        int newIndex = index + Offset;
        // The collection is moved first, so the new order is visible at once; the database writes
        // follow it.
        ViewModel.Items.Move(index, newIndex);
        // Persisting runs off the calling thread; IsLoading stays true until all updates finish,
        // and the finally block resets it even when a statement throws.
        System.Threading.Tasks.Task.Run(new Action(
          delegate ()
          {
            ViewModel.IsLoading = true;
            try
            {
              ConnectionHandler<MySqlConnector.MySqlConnection, MySqlConnector.MySqlCommand, MySqlConnector.MySqlDataReader, MySqlConnector.MySqlTransaction, MySqlConnector.MySqlConnectionStringBuilder>.SqlUseTransaction((ctpair) =>
              {
                var collection = ViewModel.Items;
                // Every item is renumbered densely from 0 in its current order, whatever the old
                // values were. Example: A(0), B(1), C(5) with C moved up becomes A=0, C=1, B=2,
                // with one UPDATE per row in one transaction.
                int sort = 0;
                foreach (var item in collection)
                {
                  item.SortIndex = sort;
                  var update = ViewModel.GetUpdateCommand(item);
                  ctpair.ExecuteNonQuery(update);
                  sort++;
                }
              });
            }
            finally
            {
              ViewModel.IsLoading = false;
            }
          }));
      }

      /// <summary>
      /// Does the same renumbering as Execute, but synchronously on the calling thread.
      /// </summary>
      private void RefreshSort()
      {
        ViewModel.IsLoading = true;
        try
        {
          ConnectionHandler<MySqlConnector.MySqlConnection, MySqlConnector.MySqlCommand, MySqlConnector.MySqlDataReader, MySqlConnector.MySqlTransaction, MySqlConnector.MySqlConnectionStringBuilder>.SqlUseTransaction((ctpair) =>
          {
            var collection = ViewModel.Items;
            int sort = 0;
            foreach (var item in collection)
            {
              item.SortIndex = sort;
              var update = ViewModel.GetUpdateCommand(item);
              ctpair.ExecuteNonQuery(update);
              sort++;
            }
          });
        }
        finally
        {
          ViewModel.IsLoading = false;
        }
      }

      /// <summary>
      /// Gives -1 and false for a null item or a null Items; otherwise IndexOf, which yields -1
      /// when the item is absent.
      /// </summary>
      private bool TryGetIndex(LinkArtikelBase item, out int index)
      {
        if (item == null || ViewModel.Items == null)
        {
          index = -1;
        }
        else
        {
          index = ViewModel.Items.IndexOf(item);
        }

        return index >= 0;
      }

    }

    protected override bool ReloadCompleteListAfterInsert
    {
      get
      {
        // Always true here, so the base class performs a full list reload after an insert.
        return true;
      }
    }

    /// <summary>
    /// Returns null when the dialog is not confirmed or the quantity is missing or zero; nothing is
    /// written to the database here.
    /// </summary>
    protected override ItemEditResultWithItemCollection<LinkArtikelBase> CreateNew()
    {
      var ml = new ArtikelAuswahl(getBlacklist() ?? new List<ArtikelBase>(), false, false);
      if (ml.ShowDialog() != true)
      {
        return null;
      }
      LinkArtikelBase item = new LinkArtikelBase();
      item.UpdateWWSProperties(ml.SelectedItem);
      // Enter returns a double?, and the cast truncates it: 2.7 becomes 2, and 0.5 becomes 0,
      // which is then rejected.
      item.Menge = (int?)EnterAmount.Enter(0, null, null, false);
      if (item.Menge == null || item.Menge == 0)
      {
        return null;
      }
      // The new SortIndex becomes the highest existing index plus one, or 1 when Items is empty or
      // all its indices are negative. Example: indices 0, 1, 4 give 5.
      item.SortIndex = 0;
      foreach (var i in Items)
      {
        if (item.SortIndex <= i.SortIndex)
        {
          item.SortIndex = i.SortIndex;
        }
      }

      item.SortIndex++;

      return item;
    }

    /// <summary>
    /// Joins ArtikelLinks to the article table on the column that holds the listed article, and
    /// filters on the column that holds ArtikelID. Example for Oberartikel: ON
    /// ArtikelLinks.Oberartikel = article ID, WHERE ArtikelLinks.Unterartikel = ArtikelID.
    /// </summary>
    protected override SelectBuilder GetBaseSelectCommand()
    {
      IOnBuilder on;
      FieldValueComparer fv;
      if (Typ == ArtikelLinkViewModelTye.Oberartikel)
      {
        on = FieldComparer.FromMappableObject<ArtikelLinks, LinkArtikelBase>(nameof(ArtikelLinks.Oberartikel), Operator.Equal, nameof(LinkArtikelBase.ID));
        fv = FieldValueComparer.FromMappableObject<ArtikelLinks>(nameof(ArtikelLinks.Unterartikel), Operator.Equal, ArtikelID);
      }
      else if (Typ == ArtikelLinkViewModelTye.Unterartikel)
      {
        on = FieldComparer.FromMappableObject<ArtikelLinks, LinkArtikelBase>(nameof(ArtikelLinks.Unterartikel), Operator.Equal, nameof(LinkArtikelBase.ID));
        fv = FieldValueComparer.FromMappableObject<ArtikelLinks>(nameof(ArtikelLinks.Oberartikel), Operator.Equal, ArtikelID);
      }
      else
      { throw new NotSupportedException(); }

      SelectBuilder select = new SelectBuilder();
      // Besides the article table, Menge and SortIndex are read from the link row under the same
      // names as on LinkArtikelBase.
      select.Fields = new FieldCollection()
      {
        TableName.FromMappableObject<LinkArtikelBase>(),
        Field.FromMappableObject<ArtikelLinks, LinkArtikelBase>(nameof(ArtikelLinks.Menge), nameof(ArtikelLinks.Menge)),
        Field.FromMappableObject<ArtikelLinks, LinkArtikelBase>(nameof(ArtikelLinks.SortIndex), nameof(ArtikelLinks.SortIndex)),
      };
      select.From = new JoinBuilder()
      {
        Left = TableName.FromMappableObject<ArtikelLinks>(),
        Right = TableName.FromMappableObject<LinkArtikelBase>(),
        Join = Data.SQL.Builder.Join.Inner,
        On = on
      };
      select.Where = fv;
      // Extends the select with the unit of measure columns before returning it.
      return select.AddMengeneinheitSelectAndJoin<Artikel>(nameof(Artikel.MengeneinheitID), nameof(Artikel.MengeneinheitBezeichnung), false);
    }

    protected override IOrderByBuilder GetDefaultOrderBy()
    {
      return ArtikelLinksHelper.DefaultOrderBy;
    }

    /// <summary>
    /// Removes only the link row, found by both article columns, and leaves the article itself
    /// untouched.
    /// </summary>
    protected override DeleteBuilder GetDeleteCommand(LinkArtikelBase item)
    {
      return new DeleteBuilder()
      {
        TableName = TableName.FromMappableObject<ArtikelLinks>(),
        Where = GetUpdateDeleteWhere(item)
      };
    }

    protected override InsertIntoBuilder GetInsertIntoCommand(LinkArtikelBase item)
    {
      // Only quantity, sort index and the two article IDs are stored; their column placement
      // follows Typ as in the select.
      ArtikelLinks link = new ArtikelLinks();
      link.Menge = item.Menge;
      link.SortIndex = item.SortIndex;
      if (Typ == ArtikelLinkViewModelTye.Oberartikel)
      {
        link.Oberartikel = item.ID;
        link.Unterartikel = ArtikelID;
      }
      else if (Typ == ArtikelLinkViewModelTye.Unterartikel)
      {
        link.Oberartikel = ArtikelID;
        link.Unterartikel = item.ID;
      }
      else
      { throw new NotSupportedException(); }

      return link.ToInsertBuilder(true);
    }

    /// <summary>
    /// Writes only Menge and SortIndex. The sort commands use this builder too, so any change to it
    /// also changes what a move writes.
    /// </summary>
    protected override UpdateBuilder GetUpdateCommand(LinkArtikelBase item)
    {
      return new UpdateBuilder()
      {
        TableName = TableName.FromMappableObject<ArtikelLinks>(),
        SetList = new KeyValuePairCollection()
        {
          KeyValuePair.FromMappableObject<ArtikelLinks>(nameof(ArtikelLinks.Menge), item.Menge),
          KeyValuePair.FromMappableObject<ArtikelLinks>(nameof(ArtikelLinks.SortIndex), item.SortIndex)
        },
        Where = GetUpdateDeleteWhere(item)
      };
    }

    protected override ItemEditResult UpdateSelectedItem(ref LinkArtikelBase item)
    {
      // A null result means the input was cancelled and the item stays unchanged; unlike
      // CreateNew, a zero quantity is accepted, and fractions are truncated.
      double? menge = EnterAmount.Enter(0, null, item.Menge, false);
      if (menge.HasValue == false)
      {
        return false;
      }
      item.Menge = (int)menge.Value;
      return true;
    }


    private IWhereBuilder GetUpdateDeleteWhere(LinkArtikelBase item)
    {
      // Both comparers start with a null value and get filled according to Typ, so together they
      // match exactly one link pair.
      FieldValueComparer fVOberartikel = FieldValueComparer.FromMappableObject<ArtikelLinks>(nameof(ArtikelLinks.Oberartikel), Operator.Equal, null);
      FieldValueComparer fVUnterartikel = FieldValueComparer.FromMappableObject<ArtikelLinks>(nameof(ArtikelLinks.Unterartikel), Operator.Equal, null);
      if (Typ == ArtikelLinkViewModelTye.Oberartikel)
      {
        fVOberartikel.Right = item.ID;
        fVUnterartikel.Right = ArtikelID;
      }
      else if (Typ == ArtikelLinkViewModelTye.Unterartikel)
      {
        fVOberartikel.Right = ArtikelID;
        fVUnterartikel.Right = item.ID;
      }
      else
      { throw new NotSupportedException(); }

      return new AndWhere(fVOberartikel, fVUnterartikel);
    }
  }

  abstract class ArtikelLinkListEditViewModelCommandTestBase:ArtikelLinkListEditViewModel
  {
    /// <summary>
    /// Starts with ArtikelID 0 and an empty blacklist; InitForTesting sets the real values.
    /// </summary>
    public ArtikelLinkListEditViewModelCommandTestBase(ArtikelLinkViewModelTye type):
      base(type,0, new Func<IEnumerable<ArtikelBase>>(()=>{return new ArtikelBase[0]; }))
    {

    }

    public override void InitForTesting()
    {
      // Uses the ID of an existing article from the database and fills DummyItem from a sample
      // link row, so the generated commands refer to real records.
      ArtikelID = MySqlHandler.SelectSingleForCommandTesting<Artikel>().ID;
      this.DummyItem.UpdateWWSProperties( MySqlHandler.SelectSingleForCommandTesting<LinkArtikelBase>());
    }
  }

  class ArtikelLinkListEditViewModelCommandTestBaseOberartikel:ArtikelLinkListEditViewModelCommandTestBase
  {
    /// <summary>
    /// Fixes Typ to Oberartikel for command testing.
    /// </summary>
    public ArtikelLinkListEditViewModelCommandTestBaseOberartikel() :
      base(ArtikelLinkViewModelTye.Oberartikel)
    {

    }
  }

  class ArtikelLinkListEditViewModelCommandTestBaseUnterartikel : ArtikelLinkListEditViewModelCommandTestBase
  {
    /// <summary>
    /// Fixes Typ to Unterartikel for command testing.
    /// </summary>
    public ArtikelLinkListEditViewModelCommandTestBaseUnterartikel() :
      base(ArtikelLinkViewModelTye.Unterartikel)
    {

    }
  }
}
