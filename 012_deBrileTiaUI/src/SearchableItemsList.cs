using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;

namespace de.BrileTia.UI
{
    /// <summary>
    /// Something searched by a text.
    /// </summary>
    public interface ISearchText
    {
        string SearchText { get; set; }
    }

    /// <summary>
    /// A list that is searched by a text, as shown in the selection dialogs.
    /// </summary>
    public interface ISearchableItemsList : IItemsList, IIsLoading, ISearchText
    {
    }

    /// <summary>
    /// View model of a list whose items are loaded in the background. Items is null until they
    /// are loaded: reading it starts the load, and setting it to null (as a new search text does)
    /// drops the items and any running load, so the next read loads them again.
    /// </summary>
    public abstract class SearchableItemsList<T, TSelectedValue> : NotifyBase, ISearchableItemsList, IItemsList<T, TSelectedValue>
    {
        private bool _IsLoading;
        private ObservableCollection<T> _Items;
        private string _SearchText;
        private T _SelectedItem;
        private TSelectedValue _SelectedValue;
        private long _TotalItemCount;
        private CancellationTokenSource loadCancellation;

        public event LSValueEventHandler<IIsLoading, bool> IsLoadingChanged;

        public virtual bool IsLoading
        {
            get { return this._IsLoading; }
            protected set
            {
                this._IsLoading = value;
                this.RaisePropertyChanged(nameof(this.IsLoading));
                this.IsLoadingChanged?.Invoke(this, new LSGenericEventArgs<bool>(value));
            }
        }

        public virtual ObservableCollection<T> Items
        {
            get
            {
                if (this._Items == null && !this.IsLoading)
                {
                    this.StartLoading();
                }
                return this._Items;
            }
            set
            {
                if (value == null && this.loadCancellation != null)
                {
                    this.loadCancellation.Cancel();
                    this.loadCancellation = null;
                    this.IsLoading = false;
                }
                this._Items = value;
                this.RaisePropertyChanged(nameof(this.Items));
            }
        }

        public string SearchText
        {
            get { return this._SearchText; }
            set
            {
                this._SearchText = value;
                this.RaisePropertyChanged(nameof(this.SearchText));
                this.Items = null;
            }
        }

        public virtual T SelectedItem
        {
            get { return this._SelectedItem; }
            set
            {
                this._SelectedItem = value;
                this.RaisePropertyChanged(nameof(this.SelectedItem));
            }
        }

        /// <summary>
        /// The value of the selected item, e.g. its ID; the view maps it to the item.
        /// </summary>
        public TSelectedValue SelectedValue
        {
            get { return this._SelectedValue; }
            set
            {
                this._SelectedValue = value;
                this.RaisePropertyChanged(nameof(this.SelectedValue));
            }
        }

        /// <summary>
        /// Number of all matching items, which can be more than were loaded.
        /// </summary>
        public long TotalItemCount
        {
            get { return this._TotalItemCount; }
            private set
            {
                this._TotalItemCount = value;
                this.RaisePropertyChanged(nameof(this.TotalItemCount));
            }
        }

        IEnumerable<T> IItemsList<T, TSelectedValue>.Items => this.Items;

        IEnumerable IItemsList.Items => this.Items;

        INotifyPropertyChanged IItemsList.SelectedItem => this.SelectedItem as INotifyPropertyChanged;

        object IItemsList.SelectedValue
        {
            get { return this.SelectedValue; }
            set { this.SelectedValue = (TSelectedValue)value; }
        }

        /// <summary>
        /// Runs in the background; returns null, or anything, once the token is cancelled.
        /// </summary>
        protected abstract ObservableCollection<T> LoadItems(CancellationToken token, out long totalItemsCount);

        /// <summary>
        /// Called on the UI thread when the load failed, so it may show the error.
        /// </summary>
        protected virtual void OnLoadError(Exception ex)
        {
        }

        /// <summary>
        /// Called in the background after the loaded items were set.
        /// </summary>
        protected virtual void OnLoaded(ObservableCollection<T> items)
        {
        }

        private void StartLoading()
        {
            var cancellation = new CancellationTokenSource();
            this.loadCancellation = cancellation;
            this.IsLoading = true;
            Task.Run(() =>
            {
                try
                {
                    var items = this.LoadItems(cancellation.Token, out long total);
                    if (cancellation.IsCancellationRequested)
                    {
                        return;
                    }
                    this.TotalItemCount = total;
                    this._Items = items;
                    this.RaisePropertyChanged(nameof(this.Items));
                    this.OnLoaded(items);
                }
                catch (Exception ex) when (!cancellation.IsCancellationRequested)
                {
                    Application.Current.Dispatcher.Invoke(() => this.OnLoadError(ex));
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (this.loadCancellation == cancellation)
                    {
                        this.loadCancellation = null;
                        this.IsLoading = false;
                    }
                }
            });
        }
    }

    /// <summary>
    /// Searchable list of given items; an item matches when its text contains the search text,
    /// case ignored.
    /// </summary>
    public class EnumerableSearchableItemsList<T, TSelectedValue> : SearchableItemsList<T, TSelectedValue>
    {
        private readonly List<T> allItems;

        public EnumerableSearchableItemsList(IEnumerable<T> items)
        {
            this.allItems = items.ToList();
        }

        protected virtual bool Filter(T item, string searchText)
        {
            return string.IsNullOrEmpty(searchText) || item?.ToString()?.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        protected override ObservableCollection<T> LoadItems(CancellationToken token, out long totalItemsCount)
        {
            var result = new ObservableCollection<T>(this.allItems.Where(i => this.Filter(i, this.SearchText)));
            totalItemsCount = result.Count;
            return result;
        }
    }
}
