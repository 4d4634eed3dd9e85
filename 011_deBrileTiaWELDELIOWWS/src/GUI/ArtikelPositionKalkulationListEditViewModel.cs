/*
 * Maintains an editable list of article positions, each with a calculation (Kalkulation), in which
 * a main position can own child positions built from the article link table. FindChildItems walks
 * those links recursively, multiplies quantities down each level and merges repeated articles into
 * one flat list. AddChildArtikel, AddSingleChildItemToCommand and UpdateChildPositionAmounts all
 * work from that list. The base class's add, update and delete flow calls the Pre/Post overrides
 * here, which store the calculation before the position row and carry adds and deletes through to
 * child positions. ChangeOpenKalkulationCommand sets a flag that the sealed UpdateSelectedItem
 * reads once and then clears.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Collection;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Helper;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// T must carry a calculation, expose the article display fields and have a parameterless
    /// constructor, because CreatePositionFromArtikel builds positions with new T().
    /// </summary>
    internal abstract class ArtikelPositionKalkulationListEditViewModel<T> : PositionListEditViewModel<T,ItemEditResult, ArtikelPositionItemEditResult<T>, ItemEditResultCollection<ArtikelPositionItemEditResult<T>>>
        where T : ArtikelPositionKalkulationBase, IArtikelInfo, new()
    {
        /// <summary>
        /// Each command is created on its first get and then cached in these fields, so every later
        /// binding gets the same instance.
        /// </summary>
        private RelayICommand<T> _AddReloadAllChildItemsCommand;
        private RelayICommand<T> _AddSingleChildItemToCommand;
        private RelayICommand _ChangeOpenKalkulationCommand;

        /// <summary>
        /// Derived classes supply the actual edit of a position; the flag tells them whether the
        /// calculation should be shown when the editor opens.
        /// </summary>
        protected abstract ItemEditResult UpdateSelectedItem(ref T item, bool showKalkulationOnOpen);

        #region Commands
        public ICommand AddReloadAllChildItemsCommand
        {
            // Enabled only for a non-null Hauptposition. Running it again adds any child articles
            // that are still missing and resets the quantities of those already present.
            get => _AddReloadAllChildItemsCommand == null ? (_AddReloadAllChildItemsCommand = new RelayICommand<T>((parent) => parent != null && parent.IsHauptposition, (parent) =>
            {
                ProgressDialog.Show((dlg, d) =>
                {
                    dlg.Title = AppEx.AppFindString("add");
                    AddChildArtikel(parent, dlg, d);
                });
            })) : _AddReloadAllChildItemsCommand;
        }

        public ICommand AddSingleChildItemToCommand
        {
            get => _AddSingleChildItemToCommand == null ? (_AddSingleChildItemToCommand = new RelayICommand<T>((parent) => parent != null && parent.IsHauptposition, (parent) =>
            {
                // Opens the article picker with the article IDs already in the list, so the user
                // can choose one article to attach under the parent.
                var aa = new ArtikelAuswahl(Items.Select(i => i.ArtikelID), false, true);
                // Pre-fills the search with the parent's first non-null identifier:
                // Versorgungsnummer, then Teilekennzeichnung, then Bezeichnung.
                aa.AuswahlInfos.ViewModel.SearchText = parent.ArtikelVersorgungsnumer ?? parent.ArtikelTeilekennzeichnung ?? parent.ArtikelBezeichnung;

                if (aa.ShowDialog() != true) return;

                var itemToAdd = aa.SelectedItem;

                ArtikelPositionItemEditResult<T> res = null;
                ProgressDialog.Show((dlg, d) =>
                {
                    dlg.Title = AppEx.AppFindString("add");
                    List<LinkArtikelBase> childItems = new List<LinkArtikelBase>();

                    // Collects all descendants of the parent article, with quantities already
                    // multiplied by the parent's Menge.
                    FindChildItems(parent.ArtikelID, childItems, parent.Kalkulation.Menge);

                    var item = childItems.FindItem(i => i.ID == itemToAdd.ID);

                    // The selected article is allowed even if it is not a descendant, but the user
                    // must confirm it, because UpdateChildPositionAmounts only updates children it
                    // finds in the link table.
                    if (item == null && MetroMessageBox.Show(AppEx.AppFindString("itemXIsNotAChildOfYAmountWontBeUpdatedAutomatically", itemToAdd.Bezeichnung, parent.ArtikelBezeichnung), AppEx.AppFindString("add"), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, WindowStartupLocation.CenterOwner, owner: dlg) != MessageBoxResult.OK)
                        return;

                    T newItem = CreatePositionFromArtikel(aa.SelectedItem, parent);
                    // A linked child takes its computed quantity; e.g. parent Menge 2 and link
                    // Menge 3 give 6. An unlinked article, or a link with no Menge, gets 1.
                    newItem.Kalkulation.Menge = item?.Menge ?? 1;
                    newItem.Parent = parent;
                    newItem.ChildOf = parent.ID;
                    res = new ArtikelPositionItemEditResult<T>(newItem);
                });

                // res stays null if the user cancelled the warning, so nothing is added. The add
                // itself runs after the progress dialog has closed.
                if (res != null) AddCommand.Execute(res);
            })) : _AddSingleChildItemToCommand;
        }

        /// <summary>
        /// One-shot flag: set just before ChangeCommand runs and cleared in the finally block of
        /// UpdateSelectedItem.
        /// </summary>
        public bool ChangeCommandIsOpenKalkulationCommand { get; private set; }

        public ICommand ChangeOpenKalkulationCommand
         => _ChangeOpenKalkulationCommand == null ? (_ChangeOpenKalkulationCommand = new RelayICommand((p) => ChangeCommand.CanExecute(p), (p) =>
            {
                // The flag must be set before ChangeCommand.Execute so that UpdateSelectedItem
                // sees it during that same edit.
                ChangeCommandIsOpenKalkulationCommand = true;
                ChangeCommand.Execute(p);
            })) : _ChangeOpenKalkulationCommand;
        #endregion

        #region Methoden

        /// <summary>
        /// Adds every descendant article of parent as a direct child position, or updates the
        /// quantity of one that is already there. dialog may be null, but dispatcher is used
        /// without a check.
        /// </summary>
        public void AddChildArtikel(T parent, ProgressDialog dialog, Dispatcher dispatcher)
        {
            if (dialog != null) dialog.Title = AppEx.AppFindString("childPosition");
            List<LinkArtikelBase> liste = new List<LinkArtikelBase>();

            // Multi-level links are flattened, so grandchildren also become direct children of
            // parent.
            FindChildItems(parent.ArtikelID, liste, parent.Kalkulation.Menge);
            List<T> allChildItems = GroupArtikelFromUnterartikelListe(liste, parent);

            if (dialog != null)
            {
                dialog.Max = allChildItems.Count;
                dialog.IsIndeterminate = false;
            }

            // All inserts and calculation updates share one transaction, so a failure part-way
            // through rolls back every child written so far.
            ConnectionHandler.SqlUseTransaction(transaction =>
            {
                int i = 0;

                foreach (T childPosition in allChildItems)
                {
                    // The progress value is set before the increment, so it runs from 0 to Count-1
                    // against Max = Count.
                    if (dialog != null) dialog.Value = i;
                    i++;

                    // A child matches only when it has the same article and belongs to this
                    // parent; the same article under another parent does not count.
                    T foundItem = Items.FindItem(item => item.ArtikelID == childPosition.ArtikelID && item.ChildOf == parent.ID);
                    if (foundItem == null)
                    {
                        childPosition.ChildOf = parent.ID;
                        childPosition.Parent = parent;
                        // Overrides the number from CreatePositionFromArtikel with the 1-based
                        // order of the flattened list.
                        childPosition.Position = i;
                        // The calculation is stored before the position row is inserted, in the
                        // same order that PreInsert uses.
                        childPosition.InsertOrUpdateCalculationInDB(transaction);
                        // The value returned by ExecuteNonQuery for the insert is taken as the new
                        // position's ID.
                        childPosition.ID = transaction.ExecuteNonQuery(GetInsertIntoCommand(childPosition));

                        // Items is changed on the dispatcher's thread because this code runs
                        // inside the progress dialog's worker.
                        dispatcher.Invoke(() =>
                        Items.Add(childPosition));
                    }
                    else
                    {
                        // For an existing child only the calculation is written; the position row
                        // itself is left unchanged.
                        foundItem.Kalkulation.Menge = childPosition.Kalkulation.Menge;
                        foundItem.InsertOrUpdateCalculationInDB(transaction);
                    }
                }

            });
        }

        /// <summary>
        /// Adds menge to an existing position for the same article anywhere in the list, including
        /// child positions, or inserts a new top-level position. The update path writes the
        /// calculation and the position row.
        /// </summary>
        public T AddPositionFormArtikel(Artikel art, int menge)
        {
            // The match is by ArtikelID alone, so the first position for that article is used even
            // if it is a child.
            T ret = Items.FindItem(p => p.ArtikelID == art.ID);
            if (ret != null)
            {
                var k = ret.Kalkulation;
                k.Menge += menge;
                ConnectionHandler.SqlUseTransaction(transaction =>
                {
                    ret.InsertOrUpdateCalculationInDB(transaction);
                    transaction.ExecuteNonQuery(GetUpdateCommand(ret));
                });
            }
            else
            {
                // With no parent, CreatePositionFromArtikel sets Menge to 1, which is replaced by
                // menge on the next line.
                ret = CreatePositionFromArtikel(art);
                ret.Kalkulation.Menge = menge;
                var sbPosition = GetInsertIntoCommand(ret);

                ret.ID = ConnectionHandler.SqlExecuteNonQuery(sbPosition);
                // Adds through the application dispatcher, so this method may be called from a
                // non-UI thread.
                Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    Items.Add(ret);
                });
            }
            return ret;
        }

        /// <summary>
        /// Adds the child-link query, built for the ID of one sample row, to the commands the base
        /// class exposes for testing.
        /// </summary>
        public override IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting()
            => base.GetCommandsForTesting().Add("GetFindChildItemsSelectBuilder", GetFindChildItemsSelectBuilder(MySqlHandler.SelectSingleForCommandTesting<T>().ID));

        protected override ItemEditResultCollection<ArtikelPositionItemEditResult<T>> CreateNew()
        {
            // Lets the user pick several articles, each of which becomes a new top-level position.
            var artSear = new ArtikelAuswahl(true, true);

            if (artSear.ShowDialog() != true) return null;

            var articlesToAdd = new ItemEditResultCollection<ArtikelPositionItemEditResult<T>>();
            // Numbers handed out in this batch are passed on, so GetNextPositionNumber can skip
            // numbers that are not yet in Items.
            var reservedPositionNumbers = new List<int>();

            foreach (var artikel in artSear.SelectedItems)
            {
                var newPosition = CreatePositionFromArtikel(artikel, reservedPositionNumbers: reservedPositionNumbers);
                reservedPositionNumbers.Add(newPosition.Position);
                var l = new ArtikelPositionItemEditResult<T>(newPosition) { };

                articlesToAdd.Add(l);
            }

            // These flags tell the entry dialog which optional fields T supports.
            var imp = typeof(T).ImplementsInterface(typeof(IHaveForeignPosition));
            var upr = typeof(T).ImplementsInterface(typeof(IHaveGuetepruefung));
            var pak = typeof(T).ImplementsInterface(typeof(IHaveVerpackungsstufe));

            // The entry dialog edits the new positions, including Kalkulation.Menge; cancelling it
            // discards the whole batch.
            if (new NeueArtikelPositionEingabe(articlesToAdd, imp, upr, pak).ShowDialog() != true) return null;

            // Anfragemenge is copied only after the dialog, so it takes the quantity the user
            // entered.
            if (typeof(T).ImplementsInterface(typeof(IHaveAnfragemenge)))
                foreach (ArtikelPositionItemEditResult<T> i in articlesToAdd)
                {
                    ((IHaveAnfragemenge)i.Item).Anfragemenge = i.Item.Kalkulation.Menge;
                }

            return articlesToAdd;
        }

        protected virtual T CreatePositionFromArtikel(Artikel artikel, T parent = null, IEnumerable<int> reservedPositionNumbers = null)
        {
            // SetDefaultValues runs first so that the article fields copied below are not
            // overwritten by defaults.
            var position = new T();
            position.SetDefaultValues();
            position.ArtikelID = artikel.ID;
            position.GuetePruefung = artikel.GuetePruefung;
            position.Lieferant = artikel.StandartLieferant;
            position.Freitext = artikel.Freitext;

            // The unit is copied only when the article defines one; otherwise the calculation
            // keeps its default unit.
            if (artikel.MengeneinheitID.HasValue)
            {
                position.Kalkulation.MengeneinheitID = artikel.MengeneinheitID;
                position.Kalkulation.MengeneinheitBezeichnung = artikel.MengeneinheitBezeichnung;
            }

            if (position is IArtikelInfo itemArtInfo)
            {
                itemArtInfo.ArtikelBezeichnung = artikel.Bezeichnung;
                itemArtInfo.ArtikelTeilekennzeichnung = artikel.TeilKennzeichnung;
                itemArtInfo.ArtikelVersorgungsnumer = artikel.Versorgungsnummer;
            }

            // The number is taken within the parent's child positions when a parent is given,
            // otherwise among top-level positions, skipping any reserved numbers.
            position.Position = Items.GetNextPositionNumber(parent, reservedPositionNumbers);

            // Child positions keep the default Menge, and every caller shown here sets the
            // quantity afterwards.
            if (parent == null) position.Kalkulation.Menge = 1;

            // Copies the article's work plan only for position types that carry one.
            if (position is IHaveArbeitsplan) artikel.CopyArbeitsplanTo((IHaveArbeitsplan)position);

            return position;
        }

        /// <summary>
        /// Starts a recursive lookup on the default connection with an empty set for the current
        /// path.
        /// </summary>
        protected void FindChildItems(long parentID, List<LinkArtikelBase> childsItemsList, int mengeMultiplier)
            => FindChildItems(parentID, childsItemsList, mengeMultiplier, null, new HashSet<long>());

        /// <summary>
        /// Appends every descendant of parentID to childsItemsList, one entry per article ID.
        /// directChild holds the article IDs on the current recursion path and is used to detect
        /// cycles.
        /// </summary>
        protected void FindChildItems(long parentID, List<LinkArtikelBase> childsItemsList, int mengeMultiplier, ICommandExecutor connection, HashSet<long> directChild)
        {
            var sel = GetFindChildItemsSelectBuilder(parentID);
            List<LinkArtikelBase> items = connection != null ? connection.ExecuteMapAll<List<LinkArtikelBase>, LinkArtikelBase>(sel) : ConnectionHandler.SqlExecuteMapAll<List<LinkArtikelBase>, LinkArtikelBase>(sel);
            foreach (var artikel in items)
            {
                // Quantities multiply along the path, and a link without Menge counts as 0. E.g.
                // multiplier 2, A→B Menge 3, B→C Menge 4 gives B 6 and C 24.
                int menge = artikel.Menge.GetValueOrDefault() * mengeMultiplier;
                // An article reached through several branches is merged into one entry by adding
                // its quantities together.
                var existing = childsItemsList.FindItem(i => i.ID == artikel.ID);

                if (existing == null)
                {
                    existing = new LinkArtikelBase();
                    // Copies the article data from the query row, then sets Menge to the
                    // multiplied amount.
                    existing.UpdateWWSProperties(artikel);
                    childsItemsList.Add(existing);
                    existing.Menge = menge;
                }
                else
                    existing.Menge = existing.Menge.GetValueOrDefault() + menge;

                // Add returns false only if the article is already on the current path, meaning
                // the links form a cycle, which throws.
                if (directChild.Add(artikel.ID))
                {
                    FindChildItems(artikel.ID, childsItemsList, menge, connection, directChild);
                    // Removing the ID after recursion lets the same article appear in separate
                    // branches without being reported as a loop.
                    directChild.Remove(artikel.ID);
                }
                else
                    throw new Exception(AppEx.AppFindString("addChildItemXnLoopError", artikel.Bezeichnung));
            }
        }

        /// <summary>
        /// Builds a query for the direct children of one article: the Artikel columns plus the
        /// link's Menge, joining Artikel.ID to ArtikelLinks.Unterartikel where Oberartikel equals
        /// parentID.
        /// </summary>
        private SelectBuilder GetFindChildItemsSelectBuilder(long parentID)
        {
            var sel = new SelectBuilder
            {
                Fields = new FieldCollection
                {
                    TableName.FromMappableObject<Artikel>(),
                    Field.FromMappableObject<ArtikelLinks>(nameof(LinkArtikelBase.Menge), MappableObject.GetFieldByPropertyName<LinkArtikelBase>(nameof(LinkArtikelBase.Menge), false), true),
                },
                From = new JoinBuilder
                {
                    Left = TableName.FromMappableObject<Artikel>(),
                    Join = Join.Inner,
                    Right = TableName.FromMappableObject<ArtikelLinks>(),
                    On = FieldComparer.FromMappableObject<Artikel, ArtikelLinks>(nameof(Artikel.ID), Operator.Equal, nameof(ArtikelLinks.Unterartikel))
                },
                Where = FieldValueComparer.FromMappableObject<ArtikelLinks>(nameof(ArtikelLinks.Oberartikel), Operator.Equal, parentID,true),
                OrderBy = ArtikelLinksHelper.DefaultOrderBy
            };
            // Adds the default supplier's name through an optional join, so children without a
            // supplier are still returned.
            sel.AddLieferantSelectAndJoin<Artikel>(nameofJoinProperty: nameof(Artikel.StandartLieferant) , nameofNameProperty: nameof(Artikel.StandartLieferantName), isOptional: true);

            return sel;
        }

        /// <summary>
        /// Turns the flattened link list into new child positions, merging entries that share an
        /// article ID by summing their quantities.
        /// </summary>
        private List<T> GroupArtikelFromUnterartikelListe(List<LinkArtikelBase> liste, T parentItem)
        {
            List<T> neueListe = new List<T>();

            foreach (LinkArtikelBase item in liste)
            {
                T artikel = neueListe.Find(p => p.ArtikelID == item.ID);
                if (artikel == null)
                {
                    artikel = CreatePositionFromArtikel(item, parentItem);
                    // A link entry with no Menge becomes a quantity of 1 here, whereas
                    // FindChildItems treats it as 0.
                    artikel.Kalkulation.Menge = item.Menge ?? 1;
                    neueListe.Add(artikel);
                }
                else
                {
                    if (item.Menge.HasValue) artikel.Kalkulation.Menge += item.Menge.Value;
                }
            }
            return neueListe;
        }

        private void UpdateChildPositionAmounts(T oldItem, T newItem, ICommandExecutor transaction, ProgressDialog progress)
        {
            // Skips child positions, and skips when neither the calculation ID nor the quantity
            // changed; a changed KalkulationID is handled even if Menge stays the same.
            if (newItem.IsUnterposition || oldItem.KalkulationID == newItem.KalkulationID &&
                oldItem.Kalkulation.Menge == newItem.Kalkulation.Menge) return;

            // Copied into a list so the lookups below work on a snapshot of the current children.
            List<T> currentChildPositions = new List<T>(Items.GetChildPositions(newItem));

            if (currentChildPositions.Count == 0) return;

            if (MetroMessageBox.Show(AppEx.AppFindString("changeChildPositionsAmountQuestion"),
                AppEx.AppFindString("childItems"), MessageBoxButton.YesNo, owner: progress) != MessageBoxResult.Yes) return;

            List<LinkArtikelBase> childItems = new List<LinkArtikelBase>();

            // The lookup runs on the update transaction and uses the new Menge as multiplier, e.g.
            // new Menge 5 and link Menge 3 set the child to 15.
            FindChildItems(newItem.ArtikelID, childItems, newItem.Kalkulation.Menge, transaction, new System.Collections.Generic.HashSet<long>());

            if (childItems.Count == 0)
            {
                MetroMessageBox.Show(AppEx.AppFindString("itemDoesNotDefineAnyChildItems"),
               AppEx.AppFindString("childItems"), MessageBoxButton.OK, MessageBoxImage.Exclamation, WindowStartupLocation.CenterOwner, owner: progress);
                return;
            }

            // Only children that already exist and have a linked quantity are changed; linked
            // articles that are missing are not added here, and existing children without a link
            // are left as they are.
            foreach (LinkArtikelBase childArtikel in childItems)
            {
                if (childArtikel.Menge.HasValue)
                {
                    T childPosition = currentChildPositions.FindItem(i => i.ArtikelID == childArtikel.ID);
                    if (childPosition != null)
                    {
                        childPosition.Kalkulation.Menge = childArtikel.Menge.Value;
                        childPosition.InsertOrUpdateCalculationInDB(transaction);

                        var command = GetUpdateCommand(childPosition);
                        transaction.ExecuteNonQuery(command);
                    }
                }
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// After the base add, child positions are created when the add result asks for them.
        /// </summary>
        protected override void PostAdd(ArtikelPositionItemEditResult<T> item, ProgressDialog dialog, Dispatcher dispatcher)
        {
            base.PostAdd(item, dialog, dispatcher);
            if (item.AddChildItems) AddChildArtikel(item.Item, dialog, dispatcher);
        }

        protected override void PostDelete(T item, ProgressDialog dialog, Dispatcher dispatcher)
        {
            // Only a main position can have children, so deleting a child position needs no
            // follow-up.
            if (item.IsUnterposition) return;

            var childItems = new List<T>();

            // Only direct children are collected, which matches AddChildArtikel attaching all
            // descendants directly to the parent.
            foreach (var i in Items)
                if (i.ChildOf == item.ID) childItems.Add(i);

            if (childItems.IsEmpty()) return;

            // The IN filter is built before asking so that, on Yes, every collected child row is
            // removed with one statement.
            var where = InBuilder<long>.CreateFromMappableObject<T>(nameof(MappableObjectID.ID), childItems.Select(i => i.ID), true);
            var yesNoDialog = AppEx.CurrentAppEx.FindString("includeSubItemsRemoveQuestion")
            .AskToRemove(MessageBoxButton.YesNo, dlg: dialog);
            if (yesNoDialog == MessageBoxResult.Yes)
            {
                ConnectionHandler.SqlExecuteNonQuery(
                     new DeleteBuilder { TableName = TableName.FromMappableObject<T>(), Where = where });

                dispatcher.Invoke(() =>
                    childItems.ForEach(i => Items.Remove(i)));
            }
            else
            {
                // On No, the children are only detached in memory; the database rows are not
                // changed by this method.
                dispatcher.Invoke(() =>
                    childItems.ForEach(i =>
                    {
                        i.Parent = null;
                        i.ChildOf = null;
                    }));
            }
        }

        /// <summary>
        /// The calculation is stored before the base class inserts the position row, within the
        /// same transaction.
        /// </summary>
        protected override void PreInsert(ArtikelPositionItemEditResult<T> item, ICommandExecutor transaction, ProgressDialog progress, Dispatcher dispatcher)
        {
            item.Item.InsertOrUpdateCalculationInDB(transaction);
        }

        protected override void PreUpdate(T oldItem, T newItem, ICommandExecutor transaction, ProgressDialog progress, Dispatcher dispatcher)
        {
            newItem.InsertOrUpdateCalculationInDB(transaction);
            // Runs after the parent's calculation is saved and in the same transaction, so child
            // quantities are rescaled together with the parent's change.
            UpdateChildPositionAmounts(oldItem, newItem, transaction, progress);
        }

        protected sealed override ItemEditResult UpdateSelectedItem(ref T item)
        {
            try
            {
                // The finally block clears the flag even if the edit throws, so the next ordinary
                // change does not open the calculation.
                return UpdateSelectedItem(ref item, ChangeCommandIsOpenKalkulationCommand);
            }
            finally { ChangeCommandIsOpenKalkulationCommand = false; }
        }
        #endregion
    }
}
