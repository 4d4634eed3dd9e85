/*
 * Lists print forms for editing and lets the user export all forms to an XML file or import them
 * from one. The list query reads each form together with the name of its attached form and its
 * company, sorted by Bezeichnung. A form passed to the constructor is left out of the list by
 * ItemPreAdd. Creating and editing go through the DruckFormularBearbeiten dialog. Import writes
 * each form to the database one by one and then sets Items to null.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using UI = de.BrileTia.UI;
using Objects = de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Resources;

namespace de.BrileTia.WELDELIO.WWS.GUI {
    internal class DruckFormularListEditViewModel : ListEditViewModelBase<DruckFormular, int> {
        /// <summary>
        /// Form whose ID ItemPreAdd keeps out of the list; when null, no form is filtered out.
        /// </summary>
        private readonly DruckFormular? blackListItem;

        private RelayICommand _ExportFormsCommand;
        private RelayICommand _ImportFormsCommand;

        public DruckFormularListEditViewModel() { }
        public DruckFormularListEditViewModel(DruckFormular? blacklist) => blackListItem = blacklist;

        public ICommand ExportFormsCommand {
            get {
                // The command is built on first access and cached, so every binding gets the same
                // instance.
                return _ExportFormsCommand ?? (_ExportFormsCommand = new RelayICommand(p => {
                    Microsoft.Win32.SaveFileDialog SaveFileDialog = new Microsoft.Win32.SaveFileDialog() { Filter = UI.AppEx.CurrentAppEx.FindString("settingsFileFilter") };
                    // ShowDialog returns a nullable bool, so a cancelled or closed dialog (false
                    // or null) ends the command before any work starts.
                    if (SaveFileDialog.ShowDialog() != true)
                        return;
                    ProgressDialog.Show((dlg, d) => {
                        dlg.Title = UI.AppEx.CurrentAppEx.FindString("loadingDotDotDot");
                        SelectBuilder allSelectBuilder = new SelectBuilder() { Fields = Field.All, From = TableName.FromMappableObject<DruckFormular>() };
                        // Reads every row as DruckFormularBase and serialises the whole list into
                        // one XML document, which replaces any existing content of the chosen
                        // file.
                        IEnumerable<Objects.DruckFormularBase> formulare = ConnectionHandler.SqlExecuteMapAll<List<Objects.DruckFormularBase>, Objects.DruckFormularBase>(WWS.Objects.MappableWWSObject.SelectAllFromMappable<Objects.DruckFormularBase>());
                        File.WriteAllText(SaveFileDialog.FileName, formulare.XmlSerializeString()); ;
                    });
                }));
            }
        }
        public ICommand ImportFormsCommand {
            get {
                return _ImportFormsCommand ?? (_ImportFormsCommand = new RelayICommand(p => {
                    Microsoft.Win32.OpenFileDialog OpenFileDialog = new Microsoft.Win32.OpenFileDialog() { Filter = UI.AppEx.CurrentAppEx.FindString("settingsFileFilter") };
                    if (OpenFileDialog.ShowDialog() != true)
                        return;
                    ProgressDialog.Show((dlg, d) => {
                        dlg.Title = UI.AppEx.CurrentAppEx.FindString("loadingDotDotDot");
                        // The file must hold the same XML shape the export writes, a list of
                        // DruckFormularBase.
                        var formulare = File.ReadAllText(OpenFileDialog.FileName).XmlDeserialize<List<Objects.DruckFormularBase>>();
                        // The progress bar counts forms: for a file with 12 forms, Max is 12 and
                        // each loop pass adds one before its statement runs.
                        dlg.Max = formulare.Count;
                        foreach (var form in formulare) {
                            dlg.Increment();
                            // Each form gets its own insert-or-update statement. A form whose key
                            // already exists updates that row instead of failing, so re-importing
                            // an export from the same database leaves the row count unchanged.
                            ConnectionHandler.SqlExecuteNonQuery(form.ToInsertIntoOnDuplicateKeyUpdateBuilder());
                        }
                        // Setting Items to null runs through d, after the last form is written,
                        // and drops the rows that were listed before the import.
                        d.Invoke(() => Items = null);
                    });
                }));
            }
        }

        /// <summary>
        /// Returns the dialog's form only when the user confirms; null means nothing is added.
        /// </summary>
        protected override ItemEditResultWithItemCollection<DruckFormular>? CreateNew() {
            DruckFormularBearbeiten druckFormularBearbeiten = new DruckFormularBearbeiten();
            if (druckFormularBearbeiten.ShowDialog() == true)
                return druckFormularBearbeiten.Form;
            return null;
        }

        /// <summary>
        /// Subclass mapped to the table name DruckFormular_Anhang. It only supplies the alias for
        /// the self-join below, so the attached form's columns can be told apart from the main
        /// row's.
        /// </summary>
        [TableName("DruckFormular_Anhang")]
        private class DruckFormularAnhang : Objects.DruckFormular { }
        /// <summary>
        /// The left self-join on Anhang = ID adds the attached form's Bezeichnung as AnhangName. A
        /// form without an attachment still appears, with AnhangName empty.
        /// </summary>
        protected override SelectBuilder GetBaseSelectCommand() {
            var select = new SelectBuilder() {
                Fields = new FieldCollection {
                    TableName.FromMappableObject<DruckFormular>(),
                    Field.FromMappableObject<DruckFormularAnhang, DruckFormular>(nameof(DruckFormularAnhang.Bezeichnung), nameof(DruckFormularAnhang.AnhangName)),
                },
                From = new JoinBuilder {
                    Left = TableName.FromMappableObject<DruckFormular>(),
                    Join = Join.Left,
                    Right = new TableAlias {
                        From = TableName.FromMappableObject<DruckFormular>(),
                        Alias = MappableObject.GetTableName<DruckFormularAnhang>(),
                    },
                    On = FieldComparer.FromMappableObject<DruckFormular, DruckFormularAnhang>("Anhang", Operator.Equal, nameof(DruckFormularAnhang.ID)),
                },
            };
            select.AddfirmeninfoSelectAndJoin<DruckFormular>(nameof(DruckFormular.FirmenInfoID), nameof(DruckFormular.FirmaName), true);
            return select;
        }

        protected override IOrderByBuilder GetDefaultOrderBy() => OrderBy.FromMappableObject<DruckFormular>(nameof(DruckFormular.Bezeichnung), SortDirection.Ascending);
        /// <summary>
        /// With a blacklisted form of ID 7, the item with ID 7 is skipped and every other item is
        /// added.
        /// </summary>
        protected override bool ItemPreAdd(DruckFormular item) => blackListItem == null || item.ID != blackListItem.ID;
        /// <summary>
        /// The dialog edits the item in place. Returns false when the user cancels and also when
        /// the item is a predefined form. Returns true only for a confirmed edit of any other form.
        /// </summary>
        protected override ItemEditResult? UpdateSelectedItem(ref DruckFormular item) {
            DruckFormularBearbeiten druckFormularBearbeiten = new DruckFormularBearbeiten(item);
            if (druckFormularBearbeiten.ShowDialog() != true)
                return false;
            if (item.IsPredefinedForm)
                return false;
            return true;
        }
    }
}
