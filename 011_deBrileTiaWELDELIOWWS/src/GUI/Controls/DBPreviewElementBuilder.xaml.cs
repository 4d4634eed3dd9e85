/*
 * Supplies database-backed preview elements. Two concrete elements each hand a typed data context
 * to the shared DBPreviewElement base, and a XAML markup extension creates an element of a chosen
 * type with its ID bound. The data context keeps an id and a loaded item. SetID clears the item
 * when the id changes, and LoadItem then queries the row on a worker task. The placeholder, result
 * or error item is pushed back through the dispatcher captured at construction, and a cancellation
 * token per load keeps a stale query from overwriting newer state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Threading;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources.Controls;
using MySqlConnector;
using ConnectionHandler = de.BrileTia.Data.ConnectionHandler<MySqlConnector.MySqlConnection, MySqlConnector.MySqlCommand, MySqlConnector.MySqlDataReader, MySqlConnector.MySqlTransaction, MySqlConnector.MySqlConnectionStringBuilder>;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    partial class LieferantPreviewElement : Resources.Controls.DBPreviewElement
    {
        public LieferantPreviewElement()
            : base(new DBPreviewDataContext<Lieferant>())
        {
            InitializeComponent();
        }
    }

    partial class ArtikelPreviewElement : Resources.Controls.DBPreviewElement
    {
        public ArtikelPreviewElement()
            : base(new DBPreviewDataContext<ArtikelBase>())
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// T must derive from MappableObjectID and have a parameterless constructor, because a query
    /// that finds no row is replaced by new T().
    /// </summary>
    class DBPreviewDataContext<T> : NotifyBase, IDBPreviewDataContext
        where T : MappableObjectID, new()
    {
        /// <summary>
        /// Captured in the constructor, so the context must be created on the thread whose
        /// dispatcher owns the bound UI; the elements above create it while they are being
        /// constructed.
        /// </summary>
        private readonly Dispatcher currentDispatcher;

        private bool _IsLoading;

        public bool IsLoading
        {
            get { return _IsLoading; }
            private set
            {
                this._IsLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        private T _Item;

        public T Item
        {
            get { return _Item; }
            set
            {
                this._Item = value;
                RaisePropertyChanged(nameof(Item));
            }
        }

        /// <summary>
        /// Untyped access for the base element. The setter casts, so a value that is not a T throws
        /// InvalidCastException, while null clears the item.
        /// </summary>
        object IDBPreviewDataContext.Item
        {
            get
            {
                return Item;
            }

            set
            {
                Item = (T)value;
            }
        }

        private System.Threading.CancellationTokenSource cancelTokenSource;
        /// <summary>
        /// The id last passed to SetID; null means there is nothing to load.
        /// </summary>
        private long? id;

        public DBPreviewDataContext()
            : base()
        {
            currentDispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Loads on demand and once per id: it does nothing while a load runs or once any item is
        /// set, including the placeholder or an error item. For example, SetID(5) followed by two
        /// LoadItem calls runs one query, and SetID(6) clears Item so the next LoadItem queries
        /// again.
        /// </summary>
        public void LoadItem()
        {
            if (Item == null && IsLoading == false && id.HasValue)
            {
                LoadItem(id);
            }
        }

        public void SetID(long? id)
        {
            // Passing the same id again keeps the current item and any running load. Only a change
            // cancels the load and clears Item and IsLoading, and no new load starts until
            // LoadItem is called.
            var needNull = this.id != id;
            this.id = id;
            if (needNull)
            {
                cancelTokenSource?.Cancel();
                IsLoading = false;
                Item = null;
            }
        }

        /// <summary>
        /// Overridable source of the query; by default it selects the T row with the given id.
        /// </summary>
        protected virtual SelectBuilder GetSelectCommand(long id)
        {
            return MappableObjectID.CreateSelectFromMappable<T>(id);
        }

        /// <summary>
        /// Item and IsLoading are bound in the UI, so their setters run on the dispatcher captured
        /// in the constructor, not on the worker thread. The token is checked there too, so a load
        /// cancelled by SetID on that thread sets nothing after it.
        /// </summary>
        private void DispatcherSetIsLoading(bool loading, System.Threading.CancellationToken token)
        {
            currentDispatcher?.Invoke(() =>
            {
                if (!token.IsCancellationRequested)
                    IsLoading = loading;
            });
        }

        private void DispatcherSetItem(T item, System.Threading.CancellationToken token)
        {
            currentDispatcher?.Invoke(() =>
            {
                if (!token.IsCancellationRequested)
                    Item = item;
            });
        }

        private void LoadItem(long? id)
        {
            if (cancelTokenSource != null)
            {
                this.cancelTokenSource.Cancel();
            }
            // An id of 0 is treated like null: the item is cleared on the calling thread and no
            // query runs.
            if (id == null || id == 0)
            {
                this.Item = null;
                return;
            }
            cancelTokenSource = new System.Threading.CancellationTokenSource();
            // The token is taken before the task starts, so it belongs to the source created for
            // this call even if another call replaces the field in the meantime.
            System.Threading.CancellationToken token = cancelTokenSource.Token;
            // Because the token is also passed to Task.Run, a load cancelled before the task
            // starts never runs at all.
            System.Threading.Tasks.Task.Run(() =>
            {
                DispatcherSetIsLoading(true, token);
                // While the placeholder is set, Item is no longer null, so further public LoadItem
                // calls do nothing during the query.
                DispatcherSetItem(MappableWWSObject.GetLoadingItem<T>(), token);
                try
                {

                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // Invoke blocks until the UI thread has applied the placeholder. The query
                    // itself ignores the token, so the token is checked again after it returns.
                    T item = ConnectionHandler.SqlExecuteMapSingle<T>(GetSelectCommand(id.Value));

                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // A missing row gives an empty new T instead of null, so the preview keeps an
                    // item and LoadItem does not query again.
                    if (item == null)
                    {
                        item = new T();
                    }

                    DispatcherSetItem(item, token);
                    DispatcherSetIsLoading(false, token);
                }
                catch (Exception ex)
                {
                    // The exception message becomes a message item, so a failure is shown in the
                    // preview instead of ending the task unobserved. Errors from a cancelled load
                    // are dropped.
                    if (!token.IsCancellationRequested)
                    {
                        DispatcherSetItem(MappableWWSObject.GetMessageItem<T>(ex.Message), token);
                        DispatcherSetIsLoading(false, token);
                    }
                }
            }, cancelTokenSource.Token);
        }



    }

    /// <summary>
    /// Used from XAML with Type set to a DBPreviewElement subclass and IdBinding set; both are
    /// checked before anything is created.
    /// </summary>
    class DBPreviewElementBuilderExtension : MarkupExtension
    {
        public Binding IdBinding { get; set; }
        public Type Type { get; set; }

        /// <inheritdoc/>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (this.Type == null)
            {
                throw new InvalidOperationException("Type is null!");
            }

            // The base type itself is rejected here because it would pass the assignability check
            // below.
            if (this.Type == typeof(Resources.Controls.DBPreviewElement))
            {
                throw new ArgumentException("DBPreviewElement can not be used as a Type. Type musst me assigned from DBPreviewElement.", nameof(Type));
            }

            if (this.IdBinding == null)
            {
                throw new InvalidOperationException("IdBinding is null!");
            }

            if (!typeof(Resources.Controls.DBPreviewElement).IsAssignableFrom(Type))
            {
                throw new ArgumentException("Type is not a DBPreviewElement", nameof(Type));
            }            

            // Without this service or a FrameworkElement target, null is returned and no element
            // is created.
            IProvideValueTarget provideValueTarget = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;

            if (provideValueTarget != null)
            {
                FrameworkElement targetObject = provideValueTarget.TargetObject as FrameworkElement;

                if (targetObject != null)
                {
                    Style toolTipStyle = new Style(typeof(ToolTip));
                    toolTipStyle.Setters.Add(new Setter(FrameworkElement.MarginProperty, new Thickness(0)));
                    toolTipStyle.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(0)));
                    // Adds a ToolTip style with zero margin and padding to the target's resources,
                    // keyed by the ToolTip type so it serves as an implicit style.
                    targetObject.Resources.Add(typeof(ToolTip), toolTipStyle);

                    // Activator needs a public parameterless constructor on Type, which both
                    // elements above have. Each call creates a new element.
                    Resources.Controls.DBPreviewElement dbPreviewElement = (Resources.Controls.DBPreviewElement)Activator.CreateInstance(Type);

                    // The new element gets its ID from the supplied binding rather than from a
                    // fixed value.
                    dbPreviewElement.SetBinding(Resources.Controls.DBPreviewElement.IDProperty, IdBinding);

                    return dbPreviewElement;
                }
                else
                {
                    return null;
                }
            }

            return null;
        }
    }
}
