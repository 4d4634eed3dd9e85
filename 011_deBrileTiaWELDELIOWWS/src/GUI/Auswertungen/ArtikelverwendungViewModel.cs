using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Testing;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen
{
    /// <summary>
    /// The back-end logic for the Artikelverwendung feature. This feature shows a list of occurrences of an article (<see cref="Artikel"/>) that are referenced by tables like <see cref="Angebot"/>, <see cref="Auftrag"/>, <see cref="Bestellung"/> and <see cref="Lieferantenanfrage"/>.
    /// </summary>
    internal class ArtikelverwendungViewModel : NotifyBase
    {
        private ObjectListViewModel<Angebot, AngebotAuftragPosition, Kunde, AngebotErstellenBearbeiten> _Angebot;
        private ObjectListViewModel<Auftrag, AngebotAuftragPosition, Kunde, AuftragErstellenBearbeiten> _Auftrag;
        private ObjectListViewModel<Bestellung, BestellungPosition, Lieferant, BestellungErstellenBearbeiten> _Bestellungen;
        private LieferantenanfrageObjectListViewModel _Lieferantenanfrage;
        private RelayICommand _SelectCommand;
        private Artikel _SelectedItem;


        public ObjectListViewModel<Angebot, AngebotAuftragPosition, Kunde, AngebotErstellenBearbeiten> Angebot
        {
            get { return GetImplementationAngebotAuftragPosition(ref _Angebot, "AnfrageDatum", AppEx.AppFindString("offer")); }
            set
            {
                _Angebot = value;
                RaisePropertyChanged(nameof(Angebot));
            }
        }

        public ObjectListViewModel<Auftrag, AngebotAuftragPosition, Kunde, AuftragErstellenBearbeiten> Auftrag
        {
            get { return GetImplementationAngebotAuftragPosition(ref _Auftrag, "Datum", AppEx.AppFindString("assignment")); }
            set
            {
                _Auftrag = value;
                RaisePropertyChanged(nameof(Auftrag));
            }
        }

        public ObjectListViewModel<Bestellung, BestellungPosition, Lieferant, BestellungErstellenBearbeiten> Bestellungen
        {
            get { return GetImplementation(ref _Bestellungen, "ArtikelID", "Datum", AppEx.AppFindString("order")); }
            set
            {
                _Bestellungen = value;
                RaisePropertyChanged(nameof(Bestellungen));
            }
        }

        public LieferantenanfrageObjectListViewModel Lieferantenanfrage
        {
            get
            {
                // The list is created only once an article is selected. Until then the getter
                // returns null, and the binding shows nothing.
                if (_Lieferantenanfrage == null && SelectedItem != null)
                {
                    _Lieferantenanfrage = new LieferantenanfrageObjectListViewModel(SelectedItem);
                }
                return _Lieferantenanfrage;
            }
            set
            {
                _Lieferantenanfrage = value;
                RaisePropertyChanged(nameof(Lieferantenanfrage));
            }
        }

        public ICommand SelectCommand
        {
            get
            {
                if (_SelectCommand == null)
                {
                    _SelectCommand = new RelayICommand(p =>
                    {
                        var w = new ArtikelAuswahl(false, false);
                        // A cancelled or closed selection dialog leaves the current article and
                        // its lists untouched.
                        if (w.ShowDialog() != true)
                        {
                            return;
                        }
                        SelectedItem = w.SelectedItem;
                    });
                }
                return _SelectCommand;
            }
        }

        public Artikel SelectedItem
        {
            get => _SelectedItem;
            set
            {
                _SelectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem));

                // All four lists are reset whenever the article changes, so each one is built
                // again lazily for the new article. Setting them to null also raises change
                // notifications, which makes the bound views read the getters again and re-query.
                Lieferantenanfrage = null;
                Angebot = null;
                Auftrag = null;
                Bestellungen = null;
            }
        }

        /// <summary>
        /// Sets the <see cref="SelectedItem"/> from the <see cref="Artikel.ID"/> of an <see cref="Artikel">article</see>.
        /// </summary>
        /// <param name="id">The <see cref="Artikel.ID"/>.</param>
        public void SetSelectedItemFromID(long id)
        {
            var pd = new ProgressDialog() { Title = AppEx.AppFindString("item") };
            // The query runs off the UI thread while the modal progress dialog blocks the caller.
            // The dialog is closed in finally, so a failing query cannot leave it open.
            Task.Run(() =>
            {
                // The worker waits for the dialog window to exist before querying, so Close is
                // never called on a dialog that has not opened yet.
                pd.WaitForOpenWindow();
                try
                {
                    // SelectedItem is assigned from the worker thread, so property-changed
                    // notifications are raised off the UI thread.
                    SelectedItem = MySqlHandler.SqlExecuteMapSingle<Artikel>(new SelectBuilder()
                    {
                        Fields = Field.All,
                        From = TableName.FromMappableObject<Artikel>(),
                        Where = FieldValueComparer.FromMappableObject<Artikel>(nameof(Artikel.ID), Operator.Equal, id)
                    });
                }
                finally
                {
                    pd.Close();
                }
            });
            // ShowDialog blocks until the worker closes the dialog. This method therefore returns
            // only after SelectedItem has been set or the query has thrown.
            pd.ShowDialog();
        }

        /// <summary>
        /// Retrieves the back end field <paramref name="backingField"/> or creates it lazy.
        /// </summary>
        /// <typeparam name="TBaseItemType"></typeparam>
        /// <typeparam name="TPositionType"></typeparam>
        /// <typeparam name="TPerson"></typeparam>
        /// <typeparam name="TEditWindow"></typeparam>
        /// <param name="backingField">The field of the current instance to retrieve or create if not set.</param>
        /// <param name="nameofUArtikelID">The name of the article ID in the current context.</param>
        /// <param name="TOrderByPropertyName">The name of the order by property.</param>
        /// <param name="evaluationPrintDocumentName">The print document name for the list of items.</param>
        /// <param name="modifySelectBuilder">An optional <see cref="Action{T}"/> that is called before the select builder is used in an <see cref="ObjectListViewModel{TBaseItemType, TPositionType, TPerson, TEditWindow}"/>.</param>
        /// <returns>The <paramref name="backingField"/>.</returns>
        private ObjectListViewModel<TBaseItemType, TPositionType, TPerson, TEditWindow> GetImplementation<TBaseItemType, TPositionType, TPerson, TEditWindow>(ref ObjectListViewModel<TBaseItemType, TPositionType, TPerson, TEditWindow> backingField, string nameofUArtikelID, string TOrderByPropertyName, string evaluationPrintDocumentName, Action<SelectBuilder> modifySelectBuilder = null) where TBaseItemType : MappableObjectID where TPositionType : MappableWWSObject where TPerson : Person where TEditWindow : Window, IWindowCommandReceiver<long>
        {
            // A list is created only when none is cached and an article is selected. Otherwise the
            // cached value, or null, is returned unchanged.
            if (backingField == null && SelectedItem != null)
            {
                // A null order-by property falls back to ordering by ID.
                if (TOrderByPropertyName == null) { TOrderByPropertyName = nameof(MappableObjectID.ID); }
                // The print name puts the article's identifying fields before the list title, for
                // example "Bezeichnung | TeilKennzeichnung | Versorgungsnummer | Sachnummer |
                // offer".
                evaluationPrintDocumentName = SelectedItem.Bezeichnung + " | " + SelectedItem.TeilKennzeichnung + " | " + SelectedItem.Versorgungsnummer + " | " + SelectedItem.Sachnummer + " | " + evaluationPrintDocumentName;
                // The builder is produced by a callback rather than built once. Each load
                // therefore reads SelectedItem.ID when it runs, not when the list is created.
                backingField = new ObjectListViewModel<TBaseItemType, TPositionType, TPerson, TEditWindow>(() =>
                {
                    var sb = new SelectBuilder()
                    {
                        Fields = new FieldCollection()
                        {
                            TableName.FromMappableObject<TBaseItemType>(),
                            TableName.FromMappableObject<TPositionType>(),
                            TableName.FromMappableObject<TPerson>()
                        },
                        From = new JoinBuilder()
                        {
                            Left = JoinBuilder.FromMappableRelation<TBaseItemType, TPositionType>(),
                            Join = Join.Inner,
                            Right = TableName.FromMappableObject<TPerson>(),
                            On = FieldComparer.FromMappableRelation<TBaseItemType, TPerson>()
                        },
                        Where = FieldValueComparer.FromMappableObject<TPositionType>(nameofUArtikelID, Operator.Equal, SelectedItem.ID),
                        OrderBy = OrderBy.FromMappableObject<TBaseItemType>(TOrderByPropertyName)
                    };

                    // The hook runs after the base select is complete, so it can add joins and
                    // fields to the finished builder.
                    modifySelectBuilder?.Invoke(sb);

                    return sb;
                }
                , evaluationPrintDocumentName);
            }
            return backingField;
        }

        /// <summary>
        /// Retrieves the back end field <paramref name="backingField"/> or creates it lazy of an angebot or an auftrag (all with a KalkulationID).
        /// </summary>
        /// <typeparam name="TBaseItemType"></typeparam>
        /// <typeparam name="TEditWindow"></typeparam>
        /// <param name="backingField">The field of the current instance to retrieve or create if not set.</param>
        /// <param name="TOrderByPropertyName">The name of the order by property.</param>
        /// <param name="evaluationPrintDocumentName">The print document name for the list of items.</param>
        /// <returns>The <paramref name="backingField"/>.</returns>
        private ObjectListViewModel<TBaseItemType, AngebotAuftragPosition, Kunde, TEditWindow> GetImplementationAngebotAuftragPosition<TBaseItemType, TEditWindow>(ref ObjectListViewModel<TBaseItemType, AngebotAuftragPosition, Kunde, TEditWindow> backingField, string TOrderByPropertyName, string evaluationPrintDocumentName) where TBaseItemType : MappableObjectID where TEditWindow : Window, IWindowCommandReceiver<long>
        {
            return GetImplementation(ref backingField, "ArtikelID", TOrderByPropertyName, evaluationPrintDocumentName, sb =>
            {
                // Offers and orders add the Kalkulation join through their position's
                // KalkulationID column.
                sb.AddKalkulationSelectAndJoin<AngebotAuftragPosition>("KalkulationID");
            });
        }

        /// <summary>
        /// Represents one <see cref="Lieferantenanfrage"/>.
        /// </summary>
        public class LieferantenanfrageObject : ObjectBase<Lieferantenanfrage, AngebotAuftragPosition, Lieferant, LieferantBearbeiten>
        {
            private Angebot _Angebot;

            /// <summary>
            /// The <see cref="Angebot"/> of the current <see cref="Lieferantenanfrage"/> instance (gets the null instance if it is not set).
            /// </summary>
            public Angebot Angebot
            {
                get
                {
                    if (_Angebot == null)
                    {
                        // A lazily created empty Angebot lets Map fill its columns from the same
                        // row without a null check.
                        _Angebot = (Angebot)Activator.CreateInstance(typeof(Angebot));
                    }
                    return _Angebot;
                }
            }

            /// <summary>
            /// Maps the columns of <paramref name="source"/> to the current <see cref="LieferantenanfrageObject"/>.
            /// </summary>
            /// <param name="source">The data source.</param>
            /// <param name="flags">Flags that influence the mapping.</param>
            public override void Map(Core.Mapper.ColumnValueSource source, Core.Mapper.MapConversionFlags flags)
            {
                base.Map(source, flags);
                // The base mapping runs first, then the Angebot columns from the same joined row
                // are mapped into the nested offer.
                Angebot.Map(source, flags);
            }
        }

        /// <summary>
        /// Represents a list of <see cref="LieferantenanfrageObject"/>.
        /// </summary>
        public class LieferantenanfrageObjectListViewModel : ListViewModelBase<LieferantenanfrageObject, object>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="LieferantenanfrageObjectListViewModel"/> for the <see cref="Artikel"/>.
            /// </summary>
            /// <param name="selectedArtikel">The <see cref="Artikel"/>.</param>
            public LieferantenanfrageObjectListViewModel(Artikel selectedArtikel)
            {
                SelectedArtikel = selectedArtikel;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="LieferantenanfrageObjectListViewModel"/> with an empty <see cref="Artikel"/>.
            /// </summary>
            public LieferantenanfrageObjectListViewModel() : this(new Artikel())
            {
            }

            /// <summary>
            /// Gets the <see cref="Artikel"/>.
            /// </summary>
            public Artikel SelectedArtikel { get; private set; }

            /// <summary>
            /// Initializes the list with test data.
            /// </summary>
            public override void InitForTesting()
            {
                base.InitForTesting();
                SelectedArtikel = MySqlHandler.SelectSingleForCommandTesting<Artikel>();
            }

            /// <summary>
            /// Retrieves the base command for selecting <see cref="Lieferantenanfrage"/> items.
            /// </summary>
            /// <returns>The command.</returns>
            protected override SelectBuilder GetBaseSelectCommand()
            {
                // Supplier inquiries are joined position to supplier and then position to offer,
                // so each row also carries the offer that the position belongs to.
                return new SelectBuilder()
                {
                    Fields = new FieldCollection()
                    {
                        TableName.FromMappableObject<Lieferantenanfrage>(),
                        Field.FromMappableObject<AngebotAuftragPosition>("Position"),
                        TableName.FromMappableObject<Lieferant>(),
                        TableName.FromMappableObject<Angebot>()
                    },
                    From = new JoinBuilder()
                    {
                        Left = new JoinBuilder()
                        {
                            Left = JoinBuilder.FromMappableRelation<Lieferantenanfrage, AngebotAuftragPosition>(),
                            Join = Join.Inner,
                            Right = TableName.FromMappableObject<Lieferant>(),
                            On = FieldComparer.FromMappableRelation<Lieferantenanfrage, Lieferant>()
                        },
                        Join = Join.Inner,
                        Right = TableName.FromMappableObject<Angebot>(),
                        On = FieldComparer.FromMappableRelation<AngebotAuftragPosition, Angebot>()
                    },
                    Where = FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.ArtikelID), Operator.Equal, SelectedArtikel.ID),
                    OrderBy = OrderBy.FromMappableObject<Lieferantenanfrage>("AnfrageDatum")
                }.AddKalkulationSelectAndJoin<Lieferantenanfrage>("KalkulationID"); ;
            }

            protected override string GetListPrintDocumentName()
            {
                return AppEx.AppFindString("itemUsage") + " | " +
                    SelectedArtikel.Bezeichnung + " | " +
                    SelectedArtikel.TeilKennzeichnung + " | " +
                    SelectedArtikel.Versorgungsnummer + " | " +
                    SelectedArtikel.Sachnummer + " | " +
                    AppEx.AppFindString("supplierInquirie");
            }
        }

        /// <summary>
        /// Represents a list of <see cref="ObjectBase{TBaseItemType, TPositionType, TPerson, TEditWindow}"/>.
        /// </summary>
        /// <typeparam name="TBaseItemType">The mapped <see cref="MappableObjectID"/> that is sent to a window.</typeparam>
        /// <typeparam name="TPositionType">The mapped object viable from the <typeparamref name="TBaseItemType"/>.</typeparam>
        /// <typeparam name="TPerson">The <see cref="Person"/> that created the item.</typeparam>
        /// <typeparam name="TEditWindow">The window that is opened if <see cref="OpenCommand"/> is called.</typeparam>
        [NoTest]
        public class ObjectListViewModel<TBaseItemType, TPositionType, TPerson, TEditWindow> : ListViewModelBase<ObjectBase<TBaseItemType, TPositionType, TPerson, TEditWindow>, object> where TBaseItemType : MappableObjectID where TPositionType : MappableWWSObject where TPerson : Person where TEditWindow : Window, IWindowCommandReceiver<long>
        {
            private RelayICommand<ObjectBase<TBaseItemType, TPositionType, TPerson, TEditWindow>> _OpenCommand;

            /// <summary>
            /// Initializes a new instance of a new <see cref="ObjectListViewModel{TBaseItemType, TPositionType, TPerson, TEditWindow}"/>.
            /// </summary>
            /// <param name="getSelectBuilder">Retrieves the select builder for this list.</param>
            /// <param name="evaluationTitle">Title of the evaluation.</param>
            public ObjectListViewModel(Func<SelectBuilder> getSelectBuilder, string evaluationTitle)
            {
                GetSelectBuilderCallback = getSelectBuilder;
                EvaluationTitle = evaluationTitle;
            }

            /// <summary>
            /// Gets the title of the evaluation.
            /// </summary>
            public string EvaluationTitle { get; }

            /// <summary>
            /// Retrieves the select builder for this list.
            /// </summary>
            public Func<SelectBuilder> GetSelectBuilderCallback { get; }

            /// <summary>
            /// Gets a command that shows the item in a window of type <typeparamref name="TEditWindow"/>.
            /// </summary>
            public ICommand OpenCommand
            {
                get
                {
                    if (_OpenCommand == null)
                    {
                        _OpenCommand = new RelayICommand<ObjectBase<TBaseItemType, TPositionType, TPerson, TEditWindow>>((p) =>
                        {
                            // The command is disabled when no row is passed, so p is never null in
                            // the execute action.
                            return p != null;
                        }, p =>
                        {
                            // The edit window receives only the base item's ID.
                            AppEx.CurrentAppEx.SendCommandToWindow<TEditWindow, long>(p.BaseItem.ID);
                        });
                    }
                    return _OpenCommand;
                }
            }

            /// <summary>
            /// Gets the name of the window type command for opening the passed parameters in the items window.
            /// </summary>
            public string WindowCommand { get; }

            /// <summary>
            /// Returns the select parameter for the <see cref="WindowCommand"/> command.
            /// </summary>
            public Func<ObjectBase<TBaseItemType, TPositionType, TPerson, TEditWindow>, object> WindowCommandSelectParameter { get; }

            /// <summary>
            /// Gets the type of the main window for opening the items.
            /// </summary>
            public Type WindowCommandType { get; }

            /// <summary>
            /// Retrieves the base command for selecting items.
            /// </summary>
            /// <returns>The command.</returns>
            protected override SelectBuilder GetBaseSelectCommand()
            {
                return GetSelectBuilderCallback();
            }

            protected override string GetListPrintDocumentName()
            {
                return AppEx.AppFindString("itemUsage") + " " + EvaluationTitle;
            }
        }

        /// <summary>
        /// Represents one mapped item together with its position and person.
        /// </summary>
        /// <typeparam name="TBaseItemType">The mapped type.</typeparam>
        /// <typeparam name="TPositionType">The mapped position type.</typeparam>
        /// <typeparam name="TPerson">The person type.</typeparam>
        /// <typeparam name="TEditWindow">The editable window type.</typeparam>
        public class ObjectBase<TBaseItemType, TPositionType, TPerson, TEditWindow> : MappableWWSObject, IComparable where TBaseItemType : MappableWWSObject where TPositionType : MappableWWSObject where TPerson : Person where TEditWindow : Window, IWindowCommandReceiver<long>
        {
            private TBaseItemType _BaseItem;
            private TPerson _Person;
            private TPositionType _PositionItem;

            /// <summary>
            /// Gets the base item instance (gets the null instance if it is not set).
            /// </summary>
            public TBaseItemType BaseItem
            {
                get
                {
                    if (_BaseItem == null)
                    {
                        // Each nested object is created on first access. Map can then fill all
                        // three from one row, and bindings never see null.
                        _BaseItem = (TBaseItemType)Activator.CreateInstance(typeof(TBaseItemType));
                    }
                    return _BaseItem;
                }
            }

            /// <summary>
            /// Gets the <see cref="Person"/> instance (gets the null instance if it is not set).
            /// </summary>
            public TPerson Person
            {
                get
                {
                    if (_Person == null)
                    {
                        _Person = (TPerson)Activator.CreateInstance(typeof(TPerson));
                    }
                    return _Person;
                }
            }

            /// <summary>
            /// Gets the position item instance (gets the null instance if it is not set).
            /// </summary>
            public TPositionType PositionItem
            {
                get
                {
                    if (_PositionItem == null)
                    {
                        _PositionItem = (TPositionType)Activator.CreateInstance(typeof(TPositionType));
                    }
                    return _PositionItem;
                }
            }

            /// <summary>
            /// Every row compares as equal, so this comparison imposes no order of its own. The
            /// rows keep the order given by the query's ORDER BY.
            /// </summary>
            public int CompareTo(object obj)
            {
                return 0;
            }

            /// <summary>
            /// Maps the columns of <paramref name="source"/> to the current <see cref="ObjectBase{TBaseItemType, TPositionType, TPerson, TEditWindow}"/>.
            /// </summary>
            /// <param name="source">The data source.</param>
            /// <param name="flags">Flags that influence the mapping.</param>
            public override void Map(Core.Mapper.ColumnValueSource source, Core.Mapper.MapConversionFlags flags)
            {
                // All three objects are mapped from the same source row of the joined select.
                BaseItem.Map(source, flags);
                PositionItem.Map(source, flags);
                Person.Map(source, flags);
            }
        }
    }
}
