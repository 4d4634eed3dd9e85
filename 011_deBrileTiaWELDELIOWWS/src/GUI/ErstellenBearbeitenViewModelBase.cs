using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.WELDELIO.WWS.Resources.Controls;
using de.BrileTia.WELDELIO.WWS.Testing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Base for the windows that create and edit one record: SearchCommand loads the record of the
    /// search text (one match directly, otherwise through the selection dialog), NeuCommand starts
    /// a new one and SaveCommand inserts or updates it. Subclasses hook in through PreLoad,
    /// WhileLoad, PostLoad, PreSave, PostSave and PostDelete.
    /// </summary>
    internal abstract class ErstellenBearbeitenViewModelBase<T> : NotifyBase, ICommandTest, IErstellenBarbeitenDialogHeaderViewModel where T : MappableObjectID, new()
    {
        private RelayICommand _DeleteCommand;
        private bool _IsItemInsertedIntoDatabase;
        private bool _IsLoading;
        private T _Item;
        private RelayICommand _NeuCommand;
        private RelayICommand _SaveCommand;
        private RelayICommand _SearchCommand;
        private string _SearchText;
        private RelayICommand _SelectItemInAuswahlDialogCommand;
        private bool _UnsavedChanges;

        public event LSValueEventHandler<IIsLoading, bool> IsLoadingChanged;

        protected static AppEx CurrentAppEx => AppEx.CurrentAppEx;

        public ICommand DeleteCommand
        {
            get
            {
                if (_DeleteCommand == null)
                    _DeleteCommand = new RelayICommand(p => Item != null && IsItemInsertedIntoDatabase && !IsLoading, p =>
                    {
                        if (MetroMessageBox.Show(AppEx.AppFindString("deleteEntryQuestion"), AppEx.AppFindString("delete"), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                            return;
                        var item = Item;
                        var deleted = false;
                        ProgressDialog.Show((dlg, d) =>
                        {
                            MySqlHandler.SqlExecuteNonQuery(GetDeleteCommand(item));
                            deleted = true;
                        }, true);
                        if (!deleted)
                            return;

                        PreLoad();
                        Item = null;
                        IsItemInsertedIntoDatabase = false;
                        UnsavedChanges = false;
                        PostDelete(item);
                    });
                return _DeleteCommand;
            }
        }

        public bool HasSearchText => !string.IsNullOrWhiteSpace(SearchText);

        /// <summary>
        /// False for a new item until its first save, so the save inserts instead of updating.
        /// </summary>
        public bool IsItemInsertedIntoDatabase
        {
            get { return _IsItemInsertedIntoDatabase; }
            protected set { _IsItemInsertedIntoDatabase = value; RaisePropertyChanged(); }
        }

        public bool IsLoading
        {
            get { return _IsLoading; }
            protected set { _IsLoading = value; RaisePropertyChanged(); IsLoadingChanged?.Invoke(this, new LSGenericEventArgs<bool>(value)); }
        }

        public bool IsItemSelected => Item != null;

        public virtual T Item
        {
            get { return _Item; }
            set
            {
                if (_Item != null)
                    _Item.PropertyChanged -= Item_PropertyChanged;
                _Item = value;
                if (_Item != null)
                    _Item.PropertyChanged += Item_PropertyChanged;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(IsItemSelected));
            }
        }

        public ICommand NeuCommand
        {
            get
            {
                if (_NeuCommand == null)
                    _NeuCommand = new RelayICommand(p => !IsLoading, p =>
                    {
                        if (!AskSaveUnsavedChanges())
                            return;
                        // Without a new item (choice cancelled, no permission) the loaded one stays.
                        var item = GetNewEmptyItem();
                        if (item == null)
                            return;
                        PreLoad();
                        SearchText = null;
                        IsItemInsertedIntoDatabase = false;
                        Item = item;
                        UnsavedChanges = false;
                        PostLoad(item);
                    });
                return _NeuCommand;
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                if (_SaveCommand == null)
                    _SaveCommand = new RelayICommand(p => Item != null && !IsLoading, p =>
                    {
                        var item = Item;
                        var insert = !IsItemInsertedIntoDatabase;
                        var saved = false;
                        if (insert)
                            item.TrySetCreateInfo();
                        else
                            item.TrySetChangeInfo();
                        ProgressDialog.Show((dlg, d) =>
                        {
                            dlg.Title = AppEx.AppFindString("working");
                            PreSave(item, dlg, d);
                            if (insert)
                            {
                                var id = MySqlHandler.SqlExecuteNonQuery(GetInsertCommand(item));
                                d.Invoke(() => { item.ID = id; });
                            }
                            else
                                MySqlHandler.SqlExecuteNonQuery(GetUpdateCommand(item));
                            saved = true;
                            PostSave(item, dlg, d);
                        }, true);
                        if (!saved)
                            return;

                        IsItemInsertedIntoDatabase = true;
                        UnsavedChanges = false;
                        // The search text now names the saved record, so a reopened window finds it.
                        SearchText = item.ID.ToString();
                        // The child lists of the inserted record are built for its new ID.
                        if (insert)
                        {
                            PreLoad();
                            PostLoad(item);
                        }
                    });
                return _SaveCommand;
            }
        }

        /// <summary>
        /// Loads the record that SearchText finds; with unsaved changes the user is asked first.
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                if (_SearchCommand == null)
                    _SearchCommand = new RelayICommand(p => HasSearchText && !IsLoading, p =>
                    {
                        if (AskSaveUnsavedChanges())
                            LoadItem(SearchText, null);
                    });
                return _SearchCommand;
            }
        }

        /// <summary>
        /// Setting it loads nothing; SearchCommand searches for it.
        /// </summary>
        public string SearchText
        {
            get { return _SearchText; }
            set
            {
                _SearchText = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(HasSearchText));
            }
        }

        /// <summary>
        /// Loads the record picked in the selection dialog.
        /// </summary>
        public ICommand SelectItemInAuswahlDialogCommand
        {
            get
            {
                if (_SelectItemInAuswahlDialogCommand == null)
                    _SelectItemInAuswahlDialogCommand = new RelayICommand(p => !IsLoading, p => SetSearchTextDBIDSearch(SelectItemInAuswahlDialog(SearchText)));
                return _SelectItemInAuswahlDialogCommand;
            }
        }

        public virtual bool UnsavedChanges
        {
            get { return _UnsavedChanges; }
            set { _UnsavedChanges = value; RaisePropertyChanged(nameof(UnsavedChanges)); }
        }

        protected virtual bool WarnOnUnsavedChanges => true;

        #region public methods for testing
        public virtual IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting()
        {
            var item = new T();
            return new List<KeyValuePair<string, IQueryBuilder>>
            {
                new KeyValuePair<string, IQueryBuilder>("GetSearchItemcommand", GetSearchItemcommand("ABC")),
                new KeyValuePair<string, IQueryBuilder>("GetSearchItemcommand by ID", GetSearchItemByIDCommand(1)),
                new KeyValuePair<string, IQueryBuilder>("Insert", GetInsertCommand(item)),
                new KeyValuePair<string, IQueryBuilder>("Update", GetUpdateCommand(item)),
                new KeyValuePair<string, IQueryBuilder>("Delete", GetDeleteCommand(item)),
            };
        }

        public virtual void InitForTesting()
        {
        }
        #endregion

        /// <summary>
        /// Loads the record with the database ID; false when there is none or the user kept the
        /// unsaved changes of the current one.
        /// </summary>
        public bool SetSearchTextDBIDSearch(long? id)
        {
            if (id == null || !AskSaveUnsavedChanges())
                return false;
            SearchText = id.ToString();
            return LoadItem(SearchText, id);
        }

        protected virtual DeleteBuilder GetDeleteCommand(T item) => item.ToDeleteBuilder();

        protected virtual InsertIntoBuilder GetInsertCommand(T item) => item.ToInsertBuilder();

        protected virtual T GetNewEmptyItem() => new T();

        /// <summary>
        /// The search query with its joins, restricted to the one ID.
        /// </summary>
        protected SelectBuilder GetSearchItemByIDCommand(long id)
        {
            var cmd = GetSearchItemcommand(id.ToString());
            cmd.Where = FieldValueComparer.FromMappableObject<T>(nameof(MappableObjectID.ID), Operator.Equal, id);
            return cmd;
        }

        /// <summary>
        /// All columns of T's table; found by its ID. Subclasses add joins and further search
        /// columns.
        /// </summary>
        protected virtual SelectBuilder GetSearchItemcommand(string str)
        {
            return new SelectBuilder()
            {
                Fields = TableName.FromMappableObject<T>(),
                From = TableName.FromMappableObject<T>(),
                Where = FieldValueComparer.FromMappableObject<T>(nameof(MappableObjectID.ID), Operator.Equal, str)
            };
        }

        /// <summary>
        /// T's view (v + table) under the table's name, for a load that also needs the view's
        /// load-only columns.
        /// </summary>
        protected static TableAlias ViewUnderTableName => new TableAlias { From = new TableName("v" + Core.Mapper.MappableObject.GetTableName<T>()), Alias = Core.Mapper.MappableObject.GetTableName<T>() };

        protected virtual UpdateBuilder GetUpdateCommand(T item) => item.ToUpdateBuilder();

        /// <summary>
        /// Called for every change of a property of Item, after UnsavedChanges was set.
        /// </summary>
        protected virtual void ItemPropertyChanged(string name)
        {
        }

        protected virtual void PostDelete(T item)
        {
        }

        /// <summary>
        /// Runs on the UI thread after the loaded or new item became Item, and after its insert.
        /// </summary>
        protected virtual void PostLoad(T item)
        {
        }

        protected virtual void PostSave(T item, ProgressDialog progress, Dispatcher dispatcher)
        {
        }

        /// <summary>
        /// Runs on the UI thread before a record is loaded or a new one is started.
        /// </summary>
        protected virtual void PreLoad()
        {
        }

        /// <summary>
        /// Runs in the background before the insert or update; an exception cancels the save.
        /// </summary>
        protected virtual void PreSave(T item, ProgressDialog progress, Dispatcher dispatcher)
        {
        }

        /// <summary>
        /// Returns the ID picked in the selection dialog, or null.
        /// </summary>
        protected virtual long? SelectItemInAuswahlDialog(string searchText)
        {
            return null;
        }

        /// <summary>
        /// Runs in the background on the found item, before it becomes Item.
        /// </summary>
        protected virtual void WhileLoad(T item)
        {
        }

        private bool AskSaveUnsavedChanges()
        {
            if (Item == null || !UnsavedChanges || !WarnOnUnsavedChanges)
                return true;
            var res = MetroMessageBox.Show(AppEx.AppFindString("saveChangesQuestion"), AppEx.AppFindString("save"), MessageBoxButton.YesNoCancel);
            if (res == MessageBoxResult.Cancel)
                return false;
            if (res == MessageBoxResult.Yes)
                SaveCommand.ExecuteIfEnabled();
            return true;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsLoading)
                return;
            UnsavedChanges = true;
            ItemPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// One match becomes Item; otherwise the selection dialog picks the ID, which is then
        /// loaded. With an ID only that record is looked up.
        /// </summary>
        private bool LoadItem(string searchText, long? id)
        {
            if (string.IsNullOrWhiteSpace(searchText) && id == null)
                return false;

            PreLoad();
            IsLoading = true;
            T found = null;
            try
            {
                ProgressDialog.Show((dlg, d) =>
                {
                    var cmd = id != null ? GetSearchItemByIDCommand(id.Value) : GetSearchItemcommand(searchText);
                    // Two rows are enough to tell a unique match from several.
                    cmd.Limit = new Limit(2);
                    var items = MySqlHandler.SqlExecuteMapAll<T>(cmd);
                    if (items.Count == 1)
                    {
                        found = items[0];
                        WhileLoad(found);
                    }
                }, true);
            }
            finally
            {
                IsLoading = false;
            }

            if (found == null)
            {
                if (id != null)
                    return false;
                var selectedID = SelectItemInAuswahlDialog(searchText);
                if (selectedID == null)
                    return false;
                SearchText = selectedID.ToString();
                return LoadItem(SearchText, selectedID);
            }

            IsLoading = true;
            Item = found;
            IsLoading = false;
            IsItemInsertedIntoDatabase = true;
            UnsavedChanges = false;
            PostLoad(found);
            return true;
        }
    }
}
