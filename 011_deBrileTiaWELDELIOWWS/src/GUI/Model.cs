/*
 * Two WPF view models back print-form dialogs: one fills a shared PrintFormSelectionData, and the
 * other edits a single DruckFormular. Each command is built on the first read of its property and
 * cached in a private field, so bindings get the same instance on later reads. Select commands
 * open a modal chooser and change state only when ShowDialog returns true. Clear commands set the
 * matching value to null and are enabled only while it is non-null. Attachment and company
 * references on a DruckFormular are stored as an ID plus display name, always set and cleared
 * together.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Collects the company and the four form choices into Data; every command dereferences Data,
    /// so it must be non-null before any command runs.
    /// </summary>
    class DruckDatenWahlViewModel : NotifyBase
    {
        #region Properties
        /// <summary>
        /// Get-only and set once in the constructor: commands change the members of this object but
        /// never replace it.
        /// </summary>
        public PrintFormSelectionData Data
        {
            get;
        }

        public String DocumentName
        {
            get;
        }

        #endregion

        #region Command

        public ICommand SelectCompanyInfoCommand
        {
            get
            {
                // Built on first access, then reused; the same lazy pattern repeats for every
                // command below.
                if (_SelectCompanyInfoCommand == null)
                {
                    _SelectCompanyInfoCommand = new RelayICommand(p =>
                    {
                        //open dialog
                        Stammdaten.FirmeninfoAuswahl auswahl = new Stammdaten.FirmeninfoAuswahl();
                        var dresult = auswahl.ShowDialog();
                        // ShowDialog returns bool?, so both false and null count as a cancel and
                        // leave Data.Company untouched.
                        if (dresult != true)
                            return;

                        //load data
                        FirmenInfo info = auswahl.SelectedItem;
                        ProgressDialog.Show(
                            (dlg, d) =>
                            {
                                // The field load and the write happen inside the callback given to
                                // ProgressDialog.Show; the new SimpleCompanyInfo, pairing the
                                // chosen company with its extra fields loaded by ID, is assigned
                                // to Data.Company through d.Invoke rather than directly.
                                dlg.Title = de.BrileTia.UI.AppEx.CurrentAppEx.FindString("companyInfo");

                                //load additional fields
                                FirmenInfoFeldCollection felder = PrintFormHelper.LoadFirmenInfoFelder(info.ID);

                                //save data
                                var simpleInfo = d.Invoke(() => this.Data.Company = new SimpleCompanyInfo()
                                {
                                    Firma = info,
                                    FirmaZusatzinfos = felder
                                });
                            });
                    });

                }
                return _SelectCompanyInfoCommand;
            }
        }

        private RelayICommand _SelectCompanyInfoCommand;

        /// <summary>
        /// One reusable command for the four form slots: each instance receives a setter delegate
        /// naming the Data property it fills, so all slots share the same dialog flow.
        /// </summary>
        private class SelectFormCommand : CommandBase
        {
            private readonly Action<DruckFormular> setFromAction;

            public SelectFormCommand(Action<DruckFormular> setFromAction)
            {
                this.setFromAction = setFromAction;
            }

            public override bool CanExecute(object parameter)
            {
                // Always enabled, unlike the clear commands, which depend on a current value.
                return true;
            }

            public override void Execute(object parameter)
            {
                // The chooser is created without a current form, in contrast to the attachment
                // chooser further down, which is given the edited item.
                DruckFormularAuswahl auswahl = new DruckFormularAuswahl();
                var result = auswahl.ShowDialog();
                // Only a confirmed dialog calls the setter; cancelling keeps the slot's previous
                // form.
                if (result == true)
                {
                    //set value
                    setFromAction.Invoke(auswahl.Formular);
                }
            }
        }

        public ICommand SelectDocumentCommand
        {
            get
            {
                if (_SelectDocumentCommand == null)
                {
                    // The lambda captures this and reads Data when the command runs, so it writes
                    // into whatever Data holds at that moment.
                    _SelectDocumentCommand = new SelectFormCommand(f => this.Data.Document = f);
                }
                return _SelectDocumentCommand;
            }
        }

        private SelectFormCommand _SelectDocumentCommand;

        public ICommand SelectFirstPageCommand
        {
            get
            {
                if (_SelectFirstPageCommand == null)
                {
                    _SelectFirstPageCommand = new SelectFormCommand(f => this.Data.FirstPage = f);
                }
                return _SelectFirstPageCommand;
            }
        }

        private SelectFormCommand _SelectFirstPageCommand;

        public ICommand SelectLastPageCommand
        {
            get
            {
                if (_SelectLastPageCommand == null)
                {
                    _SelectLastPageCommand = new SelectFormCommand(f => this.Data.LastPage = f);
                }
                return _SelectLastPageCommand;
            }
        }

        private SelectFormCommand _SelectLastPageCommand;

        public ICommand SelectTextBlockPageCommand
        {
            get
            {
                if (_SelectTextBlockPageCommand == null)
                {
                    _SelectTextBlockPageCommand = new SelectFormCommand(f => this.Data.TextBlockPage = f);
                }
                return _SelectTextBlockPageCommand;
            }
        }

        private SelectFormCommand _SelectTextBlockPageCommand;

        public ICommand ClearCompanyInfoCommand
        {
            get
            {
                if (_ClearCompanyInfoCommand == null)
                {
                    // The first delegate enables the command only while a company is set; the
                    // second removes it, after which the command reports itself disabled.
                    _ClearCompanyInfoCommand = new RelayICommand(p => this.Data.Company != null, p => this.Data.Company = null);
                }
                return _ClearCompanyInfoCommand;
            }
        }

        private RelayICommand _ClearCompanyInfoCommand;

        public ICommand ClearDocumentCommand
        {
            get
            {
                if (_ClearDocumentCommand == null)
                {
                    // Same enable-while-set, clear-to-null pattern as the company command, applied
                    // to the main document slot.
                    _ClearDocumentCommand = new RelayICommand(p => this.Data.Document != null, p => this.Data.Document = null);
                }
                return _ClearDocumentCommand;
            }
        }

        private RelayICommand _ClearDocumentCommand;

        public ICommand ClearFirstPageCommand
        {
            get
            {
                if (_ClearFirstPageCommand == null)
                {
                    _ClearFirstPageCommand = new RelayICommand(p => this.Data.FirstPage != null, p => this.Data.FirstPage = null);
                }
                return _ClearFirstPageCommand;
            }
        }

        private RelayICommand _ClearFirstPageCommand;

        public ICommand ClearLastPageCommand
        {
            get
            {
                if (_ClearLastPageCommand == null)
                {
                    _ClearLastPageCommand = new RelayICommand(p => this.Data.LastPage != null, p => this.Data.LastPage = null);
                }
                return _ClearLastPageCommand;
            }
        }

        private RelayICommand _ClearLastPageCommand;

        public ICommand ClearTextBlockPageCommand
        {
            get
            {
                if (_ClearTextBlockPageCommand == null)
                {
                    _ClearTextBlockPageCommand = new RelayICommand(p => this.Data.TextBlockPage != null, p => this.Data.TextBlockPage = null);
                }
                return _ClearTextBlockPageCommand;
            }
        }

        private RelayICommand _ClearTextBlockPageCommand;

        #endregion

        #region Init

        /// <summary>
        /// Stores both arguments without checks; a null data would only surface as a
        /// NullReferenceException when a command runs.
        /// </summary>
        public DruckDatenWahlViewModel(String documentName, PrintFormSelectionData data)
        {
            DocumentName = documentName;
            Data = data;
        }

        #endregion
    }

    /// <summary>
    /// Edits one print form: how its content is supplied, which form is attached and which company
    /// it belongs to.
    /// </summary>
    class DruckFormularBearbeitenViewModel : NotifyBase
    {
        public DruckFormularBearbeitenViewModel(DruckFormular item)
        {
            Item = item;
        }

        #region properties

        private DruckFormular _Item;

        public DruckFormular Item
        {
            get { return _Item; }
            // Commands read Item each time they run, so assigning a new item redirects all of them
            // to that object.
            set { _Item = value; }
        }

        #endregion

        #region commands

        public ICommand SelectFileCommand
        {
            get
            {
                if (_SelectFileCommand == null)
                {
                    // Enabled only for file-type content; in that mode Inhalt stores the chosen
                    // path, not the file's text.
                    _SelectFileCommand = new RelayICommand(p => this.Item.InhalTyp == DruckInhaltType.Datei, p =>
                    {
                        // The filter string comes from the application resource xamlFileFilter;
                        // FindResource throws if that key cannot be found.
                        OpenFileDialog fileDialog = new OpenFileDialog() { Filter = Application.Current.FindResource("xamlFileFilter").ToString() };
                        var dresult = fileDialog.ShowDialog();
                        if (dresult == true)
                        {
                            this.Item.Inhalt = fileDialog.FileName;
                        }
                    });

                }
                return _SelectFileCommand;
            }
        }

        public ICommand ReadDirectContentFromFileCommand
        {
            get
            {
                if (_ReadDirectContentFromFileCommand == null)
                {
                    // Enabled only for direct content, where Inhalt holds the text itself.
                    _ReadDirectContentFromFileCommand = new RelayICommand(p => this.Item.InhalTyp == DruckInhaltType.Direkt, p =>
                    {
                        // Any exception from the resource lookup, the dialog or the file read is
                        // shown in an error box instead of propagating, and Inhalt stays as it
                        // was.
                        try
                        {
                            Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog() { Filter = Application.Current.FindResource("xamlFileFilter").ToString() };
                            bool? dresult = fileDialog.ShowDialog();
                            if (dresult == true)
                            {
                                // Reads the whole file as text and replaces the current content; a
                                // cancelled dialog leaves it unchanged.
                                this.Item.Inhalt = System.IO.File.ReadAllText(fileDialog.FileName);
                            }
                        }
                        catch (Exception exc)
                        {
                            exc.ShowAsErrorMessageBox();
                        }
                    });
                }
                return _ReadDirectContentFromFileCommand;
            }
        }

        public ICommand EditDirectContentCommand
        {
            get
            {
                if (_EditDirectContentCommand == null)
                {
                    // Shares the direct-content condition with the file import, so both are
                    // enabled or disabled together.
                    _EditDirectContentCommand = new RelayICommand(p => this.Item.InhalTyp == DruckInhaltType.Direkt, p =>
                    {
                        //create editor
                        TextEingabe editor = new TextEingabe(Application.Current.FindResource("direct").ToString(), true);
                        // The editor opens with the current content, so the user edits rather than
                        // retypes it.
                        editor.Text = this.Item.Inhalt;

                        //show
                        var dresult = editor.ShowDialog();
                        // Only a confirmed editor writes back; cancelling discards the edits.
                        if (dresult == true)
                        {
                            this.Item.Inhalt = editor.Text;
                        }
                    });

                }
                return _EditDirectContentCommand;
            }
        }

        public ICommand SelectAnhangCommand
        {
            get
            {
                if (_SelectAnhangCommand == null)
                {
                    _SelectAnhangCommand = new RelayICommand(p =>
                    {
                        //create form selection
                        DruckFormularAuswahl formularAuswahl = new DruckFormularAuswahl(this.Item);
                        // This chooser, unlike SelectFormCommand, is handed the item being edited.
                        var dresult = formularAuswahl.ShowDialog();
                        if (dresult == true)
                        {
                            // ID and name are copied together so the shown name always matches the
                            // stored reference.
                            this.Item.Anhang = formularAuswahl.Formular.ID;
                            this.Item.AnhangName = formularAuswahl.Formular.Bezeichnung;
                        }
                    });
                }
                return _SelectAnhangCommand;
            }
        }

        public ICommand ClearAnhangCommand
        {
            get
            {
                if (_ClearAnhangCommand == null)
                {
                    // Enabled by Anhang alone; AnhangName is cleared alongside it so no stale name
                    // remains.
                    _ClearAnhangCommand = new RelayICommand(p => this.Item.Anhang != null, p =>
                    {
                        this.Item.Anhang = null;
                        this.Item.AnhangName = null;
                    }
                        );
                }
                return _ClearAnhangCommand;
            }
        }

        private RelayICommand _SelectFileCommand;
        private RelayICommand _ReadDirectContentFromFileCommand;
        private RelayICommand _EditDirectContentCommand;
        private RelayICommand _SelectAnhangCommand;
        private RelayICommand _ClearAnhangCommand;

        public ICommand SelectCompanyInfoCommand
        {
            get
            {
                if (_SelectCompanyInfoCommand == null)
                {
                    _SelectCompanyInfoCommand = new RelayICommand(p =>
                    {
                        //create company selection
                        Stammdaten.FirmeninfoAuswahl firmAuswahl = new Stammdaten.FirmeninfoAuswahl();
                        var dresult = firmAuswahl.ShowDialog();
                        if (dresult == true)
                        {
                            // Same ID-plus-name pairing as the attachment, here taken from the
                            // selected company.
                            this.Item.FirmenInfoID = firmAuswahl.SelectedItem.ID;
                            this.Item.FirmaName = firmAuswahl.SelectedItem.Name;
                        }
                    });
                }
                return _SelectCompanyInfoCommand;
            }
        }

        public ICommand ClearCompanyInfoCommand
        {
            get
            {
                if (_ClearCompanyInfoCommand == null)
                {
                    // Enabled while FirmenInfoID is set; clearing it also removes FirmaName to
                    // keep the pair consistent.
                    _ClearCompanyInfoCommand = new RelayICommand(p => this.Item.FirmenInfoID != null, p =>
                    {
                        this.Item.FirmenInfoID = null;
                        this.Item.FirmaName = null;
                    }
                        );
                }
                return _ClearCompanyInfoCommand;
            }
        }

        private RelayICommand _SelectCompanyInfoCommand;
        private RelayICommand _ClearCompanyInfoCommand;

        #endregion
    }
}
