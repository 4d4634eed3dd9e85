/*
 * Base view model for a dialog that edits one position item, whose other items are the candidates
 * for its parent. The constructor settles the edited item and filters out its own entry from the
 * others. It also hooks the item's change events so edits set UnsavedChanges, except for property
 * names in a blacklist that subclasses can supply. The commands clear or set the free-text note
 * and the parent link, keeping ChildOf and Parent in agreement. Subclasses supply the default note
 * text and the dialog used to pick a parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;

using de.BrileTia.WELDELIO.WWS.Testing;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI {

    internal abstract class PositionBearbeitenViewModel<T> : NotifyBase, ICommandTest where T: PositionBase, new() {
        readonly IEnumerable<T> _AllOtherItems;
        readonly IEnumerable<int> _UsedPositions;
        protected abstract string GetDefaultNote();

        protected abstract AuswahlDialog<T> GetNewSelectDialog(IEnumerable<T> items);

        RelayICommand _ClearNoteCommand;

        RelayICommand _ClearParentCommand;

        T _Item;

        RelayICommand _SelectParentCommand;

        RelayICommand _SetDefaultNoteCommand;

        bool _UnsavedChanges;
        /// <summary>
        /// A null item is replaced by a new T, so Item is never null afterwards; a null list
        /// becomes an empty array, so AllOtherItems is never null either.
        /// </summary>
        public PositionBearbeitenViewModel(T item, IEnumerable<T> allOtherItems) {
            _Item = item ?? new T();

            if (allOtherItems == null) {
                _AllOtherItems = new T[] { };
            } else {
                // Copying into a local pins the filter to the item given here, because the Where
                // lambda runs lazily on each enumeration and would otherwise read _Item, which
                // InitForTesting can reassign.
                var currentItem = _Item;
                _AllOtherItems = allOtherItems.Where(i => i.ID != currentItem.ID);
            }

            _UsedPositions = _AllOtherItems.Select(i => i.Position);

            // From here on, any property change on the item that is not blacklisted sets
            // UnsavedChanges to true.
            _Item.PropertyChanged += Item_PropertyChanged;
        }

        public IEnumerable<T> AllOtherItems => _AllOtherItems;

        /// <summary>
        /// Enabled only while Freitext holds non-whitespace text; executing sets it to null.
        /// </summary>
        public ICommand ClearNoteCommand => _ClearNoteCommand ?? (_ClearNoteCommand = new RelayICommand(p => !string.IsNullOrWhiteSpace(Item.Freitext),
                                                                                                        p => Item.Freitext = null));

        /// <summary>
        /// Enabled only while ChildOf has a value; it clears both the ID and the object reference
        /// so they cannot disagree.
        /// </summary>
        public ICommand ClearParentCommand => _ClearParentCommand ?? (_ClearParentCommand = new RelayICommand(p => Item.ChildOf.HasValue,
                                                                                                               p => {
                                                                                                                        Item.ChildOf = null;
                                                                                                                        Item.Parent = null;
                                                                                                                    }));

        public T Item => _Item;

        public ICommand SelectParentCommand => _SelectParentCommand ?? (_SelectParentCommand = new RelayICommand(p => {
                                                                                                                        // If another item already names this one as its
                                                                                                                        // ChildOf, the user gets a message box and no parent
                                                                                                                        // is assigned.
                                                                                                                        if (AllOtherItems.Contains(i => i.ChildOf == Item.ID)) {
                                                                                                                            MetroMessageBox.Show(AppEx.AppFindString("usedAsMainPosition"),
                                                                                                                                                 AppEx.AppFindString("mainPosition")
                                                                                                                                                );

                                                                                                                            return;
                                                                                                                        }

                                                                                                                        // Only items without a parent of their own, other
                                                                                                                        // than this one, are offered, so picking one never
                                                                                                                        // creates a deeper chain.
                                                                                                                        var list = AllOtherItems.FindItems(i => !i.ChildOf.HasValue && i.ID != Item.ID);

                                                                                                                        var dlg = GetNewSelectDialog(list);

                                                                                                                        var item = dlg.ShowAndGetResult();

                                                                                                                        // A null result from the dialog leaves ChildOf and
                                                                                                                        // Parent unchanged.
                                                                                                                        if (item == null) {
                                                                                                                            return;
                                                                                                                        }

                                                                                                                        // The ID and the object are set together, matching
                                                                                                                        // what ClearParentCommand resets.
                                                                                                                        Item.ChildOf = item.ID;

                                                                                                                        Item.Parent = item;
                                                                                                                    }));

        public ICommand SetDefaultNoteCommand => _SetDefaultNoteCommand ?? (_SetDefaultNoteCommand = new RelayICommand(p => {
                                                                                                                            // The default note is fetched inside the
                                                                                                                            // ProgressDialog callback, and the dialog title is
                                                                                                                            // set before GetDefaultNote is called.
                                                                                                                            ProgressDialog.Show((dlg, d) => {
                                                                                                                                                                dlg.Title = AppEx.CurrentAppEx.FindString("default");
                                                                                                                                                                Item.Freitext = GetDefaultNote();
                                                                                                                                                            });
                                                                                                                        }));

        public bool UnsavedChanges {
            get => _UnsavedChanges;

            set {
                // The value is stored and the change event raised on every set, even when the
                // value is unchanged.
                _UnsavedChanges = value;

                RaisePropertyChanged(nameof(UnsavedChanges));
            }
        }


        /// <summary>
        /// By default no query builders are offered for testing; subclasses override this to supply
        /// named builders.
        /// </summary>
        public virtual IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting() {
            return new KeyValuePair<string, IQueryBuilder>[] { };
        }

        /// <summary>
        /// Replaces the edited item with one returned by MySqlHandler; the AllOtherItems filter
        /// still uses the ID of the item given to the constructor.
        /// </summary>
        public virtual void InitForTesting() {
            _Item = MySqlHandler.SelectSingleForCommandTesting<T>();
        }

        private void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // The blacklist is rebuilt through the virtual method on every change event, so an
            // override may vary it.
            if (!GetPropertyUpdateBlacklist().Contains(e.PropertyName)) {
                UnsavedChanges = true;
            }
        }

        /// <summary>
        /// An empty array means every property change marks the item as unsaved.
        /// </summary>
        protected virtual string[] GetPropertyUpdateBlacklist() {
            return new string[] { };
        }
    }
}
