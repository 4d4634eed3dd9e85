/*
 * Supplies the editing logic shared by article-based positions: commands to clear, pick or default
 * the supplier, to default the quality-check text, and a default note taken from the article. Each
 * command is built the first time its property is read and then cached in its backing field. Every
 * supplier change ends in the abstract SetSupplier, so subclasses decide how the id and name are
 * stored on the item. Default values are read from the article row whose ID equals Item.ArtikelID.
 * The same query builders are also exposed through GetCommandsForTesting. Database errors inside
 * the commands are shown in an error message box instead of being thrown.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ConnectionHandler = de.BrileTia.Data.ConnectionHandler<MySqlConnector.MySqlConnection, MySqlConnector.MySqlCommand, MySqlConnector.MySqlDataReader, MySqlConnector.MySqlTransaction, MySqlConnector.MySqlConnectionStringBuilder>;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// T needs a parameterless constructor and must derive from ArtikelPositionBase, which provides
    /// ArtikelID, Lieferant and GuetePruefung.
    /// </summary>
    internal abstract class ArtikelPositionBearbeitenViewModel<T> : PositionBearbeitenViewModel<T>
        where T : ArtikelPositionBase, new()
    {
        #region CONSTRUCTORS

        public ArtikelPositionBearbeitenViewModel(T item, IEnumerable<T> allOtherItems) : base(item, allOtherItems)
        {
        }

        #endregion

        #region FIELDS

        /// <summary>
        /// Backing fields for the lazily created commands below; they stay null until the matching
        /// property is first read.
        /// </summary>
        private RelayICommand _ClearSupplierCommand;
        private RelayICommand _SelectSupplierCommand;
        private RelayICommand _SetDefaultGuetePruegungCommand;
        private RelayICommand _SetDefaultSupplierCommand;

        #endregion


        #region METHODS

        /// <summary>
        /// Receives (null, null) when the supplier is cleared, and otherwise the selected or
        /// default supplier's id and name.
        /// </summary>
        protected abstract void SetSupplier(long? id, string name);

        #endregion

        #region COMMANDS

        public ICommand ClearSupplierCommand
        {
            get
            {
                if (_ClearSupplierCommand == null)
                {
                    // Can run only while the item has a supplier, so clearing is disabled when
                    // there is nothing to clear.
                    _ClearSupplierCommand = new RelayICommand((p) => Item.Lieferant != null, (p) => SetSupplier(null, null));
                }
                return _ClearSupplierCommand;
            }
        }

        public ICommand SelectSupplierCommand
        {
            get
            {
                if (_SelectSupplierCommand == null)
                {
                    _SelectSupplierCommand = new RelayICommand((p) =>
                    {
                        LieferantAuswahl auswahl = new LieferantAuswahl();
                        // ShowDialog returns a nullable bool; a null or false result (cancel or
                        // close) leaves the current supplier unchanged.
                        if (auswahl.ShowDialog() ?? false)
                            SetSupplier(auswahl.SelectedItem.ID, auswahl.SelectedItem.Name);
                    });
                }
                return _SelectSupplierCommand;
            }
        }
        
        public ICommand SetDefaultGuetePruegungCommand
        {
            get
            {
                if (_SetDefaultGuetePruegungCommand == null)
                {
                    _SetDefaultGuetePruegungCommand = new RelayICommand((p) => Item != null, (p) =>
                    {
                        try
                        {
                            // Only the first row is read; if no article row matches, or its value
                            // is null or empty, the existing GuetePruefung is kept.
                            ConnectionHandler.SqlExecuteReader(GetSetDefaultGuetePruegungSelectbuilder(), (reader) =>
                            {
                                if (reader.Read())
                                {
                                    // The column name is resolved from Artikel's property mapping,
                                    // so the reader key follows any column renaming in that
                                    // mapping.
                                    string guetePruefung = reader[MappableObject.GetFieldByPropertyName<Artikel>(nameof(Artikel.GuetePruefung), false)].ChangeType<string>();
                                    if (!string.IsNullOrEmpty(guetePruefung))
                                        Item.GuetePruefung = guetePruefung;
                                }
                            });
                        }
                        catch (Exception exc)
                        {
                            exc.ShowAsErrorMessageBox();
                        }
                    });
                }
                return _SetDefaultGuetePruegungCommand;
            }
        }

        public ICommand SetDefaultSupplierCommand
        {
            get
            {
                if (_SetDefaultSupplierCommand == null)
                {
                    _SetDefaultSupplierCommand = new RelayICommand((p) =>
                    {
                        try
                        {
                            // Because the query uses an inner join, an article with no matching
                            // default supplier returns no row, and the else branch then clears the
                            // supplier.
                            ConnectionHandler.SqlExecuteReader(GetSetDefaultSupplierSelectbuilder(), (reader) =>
                            {
                                // The ID column is converted to int? and the name is passed as a
                                // string, or as null when the reader value is null.
                                if (reader.Read())
                                    SetSupplier(reader[MappableObject.GetFieldByPropertyName<Lieferant>(nameof(Lieferant.ID), false)].ChangeType<int?>(), reader[MappableObject.GetFieldByPropertyName<Lieferant>(nameof(Lieferant.Name), false)]?.ToString());
                                else
                                    ClearSupplierCommand.Execute(p);
                            });
                        }
                        catch (Exception exc)
                        {
                            exc.ShowAsErrorMessageBox();
                        }
                    });
                }
                return _SetDefaultSupplierCommand;
            }
        }

        #endregion

        #region COMMANDS FOR TESTING

        public override IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting()
        {
            // Extends the base list so tests can get every query this class can run, each one
            // keyed by its builder method name.
            IEnumerable<KeyValuePair<string, IQueryBuilder>> result = base.GetCommandsForTesting();

            // The result is reassigned because Add returns the extended sequence; each entry holds
            // a factory, so Item.ArtikelID is read only when a test builds the query.
            result = result.Add(nameof(GetSetDefaultGuetePruegungSelectbuilder), () => GetSetDefaultGuetePruegungSelectbuilder());
            result = result.Add(nameof(GetSetDefaultSupplierSelectbuilder), () => GetSetDefaultSupplierSelectbuilder());
            result = result.Add(nameof(GetDefaultNoteSelectBuilder), () => GetDefaultNoteSelectBuilder());

            return result;
        }

        #endregion


        #region PositionBearbeitenViewModel<T>

        /// <summary>
        /// The default note is the article's Freitext column, read as a single scalar value.
        /// </summary>
        protected override string GetDefaultNote() => ConnectionHandler.SqlExecuteScalar<string>(GetDefaultNoteSelectBuilder());
        private SelectBuilder GetDefaultNoteSelectBuilder() => new SelectBuilder 
        {
            Fields = Field.FromMappableObject<Artikel>(nameof(Artikel.Freitext), true),
            From = TableName.FromMappableObject<Artikel>(),
            Where = FieldValueComparer.FromMappableObject<Artikel>(nameof(Artikel.ID), Operator.Equal, Item.ArtikelID, true)
        };

        #endregion


        #region SET DEFAULT

        /// <summary>
        /// Builds a new query on each call, so it filters on the Item.ArtikelID current at that
        /// moment.
        /// </summary>
        private SelectBuilder GetSetDefaultGuetePruegungSelectbuilder()
        {
            return new SelectBuilder
            {
                Fields = Field.FromMappableObject<Artikel>(nameof(Artikel.GuetePruefung), true),
                From = TableName.FromMappableObject<Artikel>(),
                Where = FieldValueComparer.FromMappableObject<Artikel>(nameof(Artikel.ID), Operator.Equal, Item.ArtikelID, true)
            };
        }
        /// <summary>
        /// Joins Artikel.StandartLieferant to Lieferant.ID and returns the supplier's ID and Name
        /// for the current article.
        /// </summary>
        private SelectBuilder GetSetDefaultSupplierSelectbuilder()
        {
            SelectBuilder builder = new SelectBuilder
            {
                Fields = new FieldCollection
                {
                    Field.FromMappableObject<Lieferant>(nameof(Lieferant.ID), true),
                    Field.FromMappableObject<Lieferant>(nameof(Lieferant.Name), true),
                },
                From = JoinBuilder.FromMappableObject<Artikel, Lieferant>(Join.Inner, nameof(Artikel.StandartLieferant), Operator.Equal, nameof(Lieferant.ID)),
                Where = FieldValueComparer.FromMappableObject<Artikel>(nameof(Artikel.ID), Operator.Equal, Item.ArtikelID, true)
            };
            return builder;
        }

        #endregion
    }
}
