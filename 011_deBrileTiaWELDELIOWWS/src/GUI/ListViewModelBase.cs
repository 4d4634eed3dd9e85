/*
 * Loads rows of a mapped type T from the database into an observable list and tracks which item is
 * selected. GetSelectCommand builds the query: it starts from the overridable base query, ANDs in
 * a search condition, and adds the configured default limit and a default order where the base
 * query sets none. LoadItems runs that query together with a count of all matching rows, passes
 * each row through ItemPreAdd, calls WhileLoad, and then selects the first item. OnLoaded then
 * runs Loaded on the UI dispatcher and raises the loaded event. Export reruns the same query
 * without a limit under a progress dialog.
 */
using de.BrileTia.Core;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    using Objects;
    using Printing;

    internal abstract partial class ListViewModelBase<T, TSelectedValue> :
        WELDELIOSearchableItemsList<T, TSelectedValue>,
        IWWSItemsList<T, TSelectedValue>, IWWSListSelectCommand, Testing.ICommandTest
        where T : IMappableWWSObject, new()
    {
        #region loadedEvent
        /// <summary>
        /// Raised with Started when LoadItems begins, Cancelled when it stops on the token, Loaded
        /// after OnLoaded, and with the exception on a load error.
        /// </summary>
        public event EventHandler<LoadedEventArgs> ItemsLoadedEvent;

        private void RaiseItemsLoadedEvent(LoadedEventArgs args)
        {
            if (ItemsLoadedEvent != null)
            {
                ItemsLoadedEvent(this, args);
            }
        }

        private void RaiseItemsLoadedEvent(Exception exception)
        {
            RaiseItemsLoadedEvent(new LoadedEventArgs(exception));
        }

        private void RaiseItemsLoadedEvent(LoadingStage stage)
        {
            RaiseItemsLoadedEvent(new LoadedEventArgs(stage));
        }
        #endregion
        #region selectedItemEvent
        /// <summary>
        /// Raised on every assignment to SelectedItem, including null or the same item again, after
        /// the SelectedItemChanged hook has run.
        /// </summary>
        public event EventHandler<T> SelectedItemChangedEvent;
        #endregion

        /// <summary>
        /// Filled lazily by DefaultOrderBy. For a T without primary keys it stays null, so the key
        /// lookup is repeated on each read.
        /// </summary>
        private Data.SQL.Builder.IOrderByBuilder _DefaultOrderBy;
        protected static AppEx CurrentAppEx => AppEx.CurrentAppEx;
        private bool _DisableLoadingItem;
        private T _DummyItem;
        private T _LoadingItem;
        private bool _SelectedItemPropertyChanged;

        public virtual bool DisableLoadingItem
        {
            get { return _DisableLoadingItem; }
            set { _DisableLoadingItem = value; RaisePropertyChanged("DisableLoadingItem"); }
        }

        public override bool IsLoading
        {
            get { return base.IsLoading; }
            // NumberOfItemsExceededLimit is derived from IsLoading and Items, so both setters
            // raise its change as well.
            protected set { base.IsLoading = value; RaisePropertyChanged("NumberOfItemsExceededLimit"); }
        }

        public override ObservableCollection<T> Items
        {
            get { return base.Items; }
            set { base.Items = value; RaisePropertyChanged("NumberOfItemsExceededLimit"); }
        }

        public bool NumberOfItemsExceededLimit
        {
            // Compares the database count with the rows held once loading has finished. For
            // example, 1200 matching rows with a limit of 1000 gives true. Rows dropped by
            // ItemPreAdd can also make it true when there is no limit.
            get { return !IsLoading && Items != null && TotalItemCount > Items.Count; }
        }

        public override T SelectedItem
        {
            get { return base.SelectedItem; }
            set
            {
                // The PropertyChanged handler moves from the old item to the new one, so only the
                // current selection can set SelectedItemPropertyDidChange. A new selection starts
                // with the flag false.
                var oldItem = base.SelectedItem;
                if (oldItem != null)
                    oldItem.PropertyChanged -= SelectedItem_PropertyChanged;
                base.SelectedItem = value;
                if (value != null)
                    value.PropertyChanged += SelectedItem_PropertyChanged;
                SelectedItemPropertyDidChange = false;
                SelectedItemChanged(oldItem, value);
                SelectedItemChangedEvent?.Invoke(this, value);
            }
        }

        public bool SelectedItemPropertyDidChange
        {
            get { return _SelectedItemPropertyChanged; }
            protected set { _SelectedItemPropertyChanged = value; RaisePropertyChanged("SelectedItemPropertyDidChange"); }
        }

        #region interface IWWSItemsList

        IEnumerable IWWSItemsList.Items
        {
            get { return Items; }
        }

        IEnumerable<T> IWWSItemsList<T, TSelectedValue>.Items
        {
            get { return Items; }
        }

        IMappableWWSObject IWWSItemsList.SelectedItem
        {
            get { return SelectedItem; }
        }

        object IWWSItemsList.SelectedValue
        {
            get
            {
                return SelectedValue;
            }
            set
            {
                // The cast throws when value is not a TSelectedValue, and also for null when
                // TSelectedValue is a value type.
                SelectedValue = (TSelectedValue)value;
            }
        }
        #endregion

        #region props getter
        /// <summary>
        /// Sort order used when the query sets none: the primary key of T unless a subclass sets
        /// another one.
        /// </summary>
        protected Data.SQL.Builder.IOrderByBuilder DefaultOrderBy
        {
            get
            {
                if (_DefaultOrderBy == null)
                {
                    // Adds one order term per primary key property, in the order
                    // GetPrimaryKeyInfos returns them.
                    var orderBy = new OrderByCollecion();
                    foreach (var key in Core.Mapper.MappableObject.GetPrimaryKeyInfos(typeof(T)))
                        orderBy.Add(OrderBy.FromMappableObject<T>(key.Property.Name));
                    if (orderBy.Count > 0)
                        _DefaultOrderBy = orderBy;
                }

                return _DefaultOrderBy;
            }
            set { _DefaultOrderBy = value; }
        }

        protected T DummyItem
        {
            get
            {
                // Created once through the overridable CreateDummyItem and then reused.
                if (_DummyItem == null)
                {
                    _DummyItem = CreateDummyItem();
                }

                return _DummyItem;
            }
        }
        /// <summary>
        /// When true, GetSelectCommand adds App.Config.DataBase.DefaultLimit to a query that has no
        /// limit of its own.
        /// </summary>
        protected virtual bool GenerateLimitOnSelect
        {
            get { return true; }
        }

        protected T LoadingItem
        {
            get
            {
                if (_LoadingItem == null)
                {
                    _LoadingItem = MappableWWSObject.GetLoadingItem<T>();
                }

                return _LoadingItem;
            }
        }

        protected virtual bool NotifyonSelectedValueChangedIfSelectedItemPropertyChanged
        {
            get { return false; }
        }
        protected virtual bool SelectFirstAfterload
        {
            get { return true; }
        }
        #endregion

        #region public methods for testing
        public virtual IEnumerable<KeyValuePair<string, Data.SQL.Builder.IQueryBuilder>> GetCommandsForTesting()
        {
            // The search text is set only long enough to build the LIKE variant. Afterwards it is
            // left null rather than restored.
            this.SearchText = "ABC";
            var withLikeCommand = GetSelectCommand();
            this.SearchText = null;

            return new KeyValuePair<string, Data.SQL.Builder.IQueryBuilder>[]
            {
                new KeyValuePair<string, Data.SQL.Builder.IQueryBuilder>("LoadItems", GetSelectCommand()),
                new KeyValuePair<string, Data.SQL.Builder.IQueryBuilder>("LoadItems with Like", withLikeCommand)
            };
        }

        public SelectBuilder GetSelectCommand()
        {
            var result = GetBaseSelectCommand();

            var searchWhere = GetAdditionalSelectWhere();
            if (searchWhere != null)
            {
                // An existing AndWhere gets the search condition appended in place; any other
                // condition A is wrapped as AndWhere(A, search).
                if (result.Where is AndWhere)
                {
                    (result.Where as AndWhere).Add(searchWhere);
                }
                else if (result.Where == null)
                {
                    result.Where = searchWhere;
                }
                else
                {
                    result.Where = new AndWhere(result.Where, searchWhere);
                }
            }

            // A limit or order already set by the base query is kept; only missing ones are filled
            // in.
            if (result.Limit == null && GenerateLimitOnSelect)
            {
                result.Limit = new Limit(App.Config.DataBase.DefaultLimit);
            }
            if (result.OrderBy == null)
            {
                result.OrderBy = GetDefaultOrderBy();
            }

            return result;
        }

        public virtual void InitForTesting()
        {
            //Nothing to do by Default
        }
        #endregion

        #region protected methodes
        /// <summary>
        /// Returns default, which is 0 for long, when item is null or its identifying value has
        /// another type. For example, a null item gives a null id, and null is not a
        /// TSelectedValue.
        /// </summary>
        protected static TSelectedValue GetIdentifyingValueAsSelectedValue(T item)
        {
            var id = item?.GetIdentifyingValue();

            if (!(id is TSelectedValue))
            {
                return default(TSelectedValue);
            }

            return (TSelectedValue)id;
        }

        /// <summary>
        /// Counts every matching row, ignoring the limit. Limit and fields are changed on the
        /// result of CloneProperties, not on builder itself. With a HAVING clause, replacing the
        /// fields with COUNT(*) would count per group, so the grouped query is wrapped as subquery
        /// "tab" and its rows are counted instead.
        /// </summary>
        protected long CountTotalItems(SelectBuilder builder)
        {
            var query = builder.CloneProperties();
            query.Limit = null;
            if (builder.Having != null)
            {
                query = new SelectBuilder()
                {
                    Fields = Count.All,
                    From = new SubqueryField(query, "tab"),
                };
            }
            else
            {
                query.Fields = Count.All;
            }
            return ConnectionHandler.SqlExecuteScalar<long>(query);
        }

        protected virtual T CreateDummyItem()
        {
            return typeof(T).CreateInstance<T>();
        }

        protected override List<T> GetAllItemsToExport()
        {
            List<T> allItems = null;

            // Returns null when nothing matches, when the user cancels, or when the query throws;
            // otherwise it returns every row that ItemPreAdd accepts.
            ProgressDialog.Show((dlg, dispatcher) =>
            {
                try
                {
                    var builder = GetSelectCommand();
                    // The limit is dropped so the export covers all matching rows, not just those
                    // loaded into the list.
                    builder.Limit = null;
                    var totalItemCount = CountTotalItems(builder);
                    if (totalItemCount == 0)
                    {
                        return;
                    }

                    dlg.Max = totalItemCount;
                    dlg.CanCancel = true;
                    dlg.IsIndeterminate = false;

                    allItems = new List<T>();
                    allItems.Capacity = (int)totalItemCount + 1;

                    ConnectionHandler.SqlExecuteMap<T>(builder, item =>
                    {
                        dlg.Increment();

                        if (ItemPreAdd(item))
                        {
                            allItems.Add(item);
                        }

                        // Returning false stops the mapping loop once the dialog is cancelled.
                        return !(dlg.IsCanceled);
                    });

                    if (dlg.IsCanceled)
                    {
                        allItems = null;
                    }
                }
                catch (Exception)
                {
                    allItems = null;
                    throw;
                }
            });

            return allItems;
        }

        /// <summary>
        /// Search condition for SearchText: with no search text none, otherwise a LIKE on any of
        /// the columns that T stores in its table.
        /// </summary>
        protected virtual IWhereBuilder GetAdditionalSelectWhere()
        {
            // Whitespace-only search text counts as no search.
            if (string.IsNullOrWhiteSpace(SearchText))
            {
                return null;
            }

            var where = new OrWhere();
            foreach (var field in Core.Mapper.MappableObject.GetFields<T>())
            {
                // Only fields whose direction includes FromObject are searched; the others get no
                // LIKE term.
                if (field.Direction.HasFlag(Core.Mapper.MapDirection.FromObject))
                {
                    where.Add(LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<T>(field.Property.Name, SearchText));
                }
            }

            return where;
        }

        /// <summary>
        /// The query without search, limit and default order: all columns of T's table.
        /// </summary>
        protected virtual SelectBuilder GetBaseSelectCommand()
        {
            return new SelectBuilder()
            {
                Fields = TableName.FromMappableObject<T>(),
                From = TableName.FromMappableObject<T>()
            };
        }

        protected virtual Data.SQL.Builder.IOrderByBuilder GetDefaultOrderBy()
        {
            return DefaultOrderBy;
        }

        /// <summary>
        /// Names of selected-item properties whose changes leave SelectedItemPropertyDidChange
        /// unset; null means none are ignored.
        /// </summary>
        protected virtual string[] GetIgnorableSelectedItemPropertyChangedProperties()
        {
            return null;
        }

        /// <summary>
        /// Returning false keeps a row out of both the loaded list and the export.
        /// </summary>
        protected virtual bool ItemPreAdd(T item)
        {
            return true;
        }

        protected virtual void Loaded()
        {
        }

        protected override ObservableCollection<T> LoadItems(CancellationToken token, out long totalItemsCount)
        {
            RaiseItemsLoadedEvent(LoadingStage.Started);

            var builder = GetSelectCommand();

            // The count uses the same filtered query, so TotalItemCount and the loaded rows agree
            // apart from the limit and ItemPreAdd.
            totalItemsCount = CountTotalItems(builder);

            ObservableCollection<T> tmp = new ObservableCollection<T>();
            ConnectionHandler.SqlExecuteMap<T>(builder, (T e) =>
            {
                if (ItemPreAdd(e))
                {
                    tmp.Add(e);
                }
                // Returning false ends the row loop as soon as cancellation is requested.
                return !token.IsCancellationRequested;
            });

            // Cancellation is checked both after reading and after WhileLoad. Either check returns
            // null and raises Cancelled instead of Loaded.
            if (token.IsCancellationRequested)
            {
                RaiseItemsLoadedEvent(LoadingStage.Cancelled);
                return null;
            }

            WhileLoad(tmp);

            if (token.IsCancellationRequested)
            {
                RaiseItemsLoadedEvent(LoadingStage.Cancelled);
                return null;
            }

            if (SelectFirstAfterload)
            {
                // With no rows, FirstOrDefault gives null and SelectedValue becomes default.
                SelectedValue = GetIdentifyingValueAsSelectedValue(tmp.FirstOrDefault());
            }

            return tmp;
        }

        protected override void OnLoaded(ObservableCollection<T> items)
        {
            base.OnLoaded(items);
            // Loaded runs synchronously on the UI dispatcher, so overrides may touch UI objects,
            // and it completes before the Loaded stage is raised.
            Application.Current.Dispatcher.Invoke(Loaded);
            RaiseItemsLoadedEvent(LoadingStage.Loaded);
        }

        protected override void OnLoadError(Exception ex)
        {
            // Listeners receive the exception before the error box is shown.
            RaiseItemsLoadedEvent(ex);
            MetroMessageBox.ShowError(ex);
        }

        protected virtual void SelectedItemChanged(T oldItem, T newItem)
        {
        }

        protected virtual void WhileLoad(ObservableCollection<T> list)
        {
        }
        #endregion

        #region Handler

        private void SelectedItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var ignorableProperties = GetIgnorableSelectedItemPropertyChangedProperties();
            // A change to a listed property does not mark the selection as changed.
            if (ignorableProperties != null && ignorableProperties.Contains(s => s == e.PropertyName))
            {
                return;
            }

            SelectedItemPropertyDidChange = true;
        }

        #endregion
    }
}
