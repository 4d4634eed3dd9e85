using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using de.BrileTia.Core.UI;
using MahApps.Metro.Controls;
using de.BrileTia.UI;
using System.Windows.Media.Effects;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Bearbeiten of the default Print Form
    /// </summary>
    internal partial class DefaultPrintFormBearbeiten : MetroWindow
    {
        /// <summary>
        /// The model that is edited by this dialog
        /// </summary>
        private readonly DefaultPrintForm vModel;

        /// <summary>
        /// Backing variable for the <see cref="ClearDocumentCommand"/>
        /// </summary>
        RelayICommand _ClearDocumentCommand;

        /// <summary>
        /// Backing variable for the <see cref="ClearFirstPageCommand"/>
        /// </summary>
        RelayICommand _ClearFirstPageCommand;

        /// <summary>
        /// Backing variable for the <see cref="ClearLastPageCommand"/>
        /// </summary>
        RelayICommand _ClearLastPageCommand;

        /// <summary>
        /// Backing variable for the <see cref="ClearTextBlockPageCommand"/>
        /// </summary>
        RelayICommand _ClearTextBlockPageCommand;

        /// <summary>
        /// Backing variable for the <see cref="SelectDocumentCommand"/>
        /// </summary>
        SelectPageCommand _SelectDocumentCommand;

        /// <summary>
        /// Backing variable for the <see cref="SelectFirstPageCommand"/>
        /// </summary>
        SelectPageCommand _SelectFirstPageCommand;

        /// <summary>
        /// Backing variable for the <see cref="SelectLastPageCommand"/>
        /// </summary>
        SelectPageCommand _SelectLastPageCommand;

        /// <summary>
        /// Backing variable for the <see cref="SelectTextBlockPageCommand"/>
        /// </summary>
        SelectPageCommand _SelectTextBlockPageCommand;

        /// <summary>
        /// Edits the given DefaultPrintForm in place. It serves as both the model and the
        /// DataContext, so every change is written straight into the caller's instance.
        /// </summary>
        public DefaultPrintFormBearbeiten(DefaultPrintForm dpf)
            : base()
        {
            InitializeComponent();
            vModel = dpf;
            // The bound fields and the commands change the same object. Cancel only reports false
            // and does not undo anything already set, so the caller has to handle a cancelled
            // dialog.
            this.DataContext = dpf;
        }

        public ICommand ClearDocumentCommand
        {
            get
            {
                // The command is created on first access and then reused, so bindings that read
                // the property again get the same instance.
                if (_ClearDocumentCommand is null)
                    _ClearDocumentCommand = new RelayICommand(
                        p => vModel.DocumentID is not null,
                        p => { vModel.DocumentID = null; vModel.DocumentName = null; });
                return _ClearDocumentCommand;
            }
        }
        public ICommand ClearFirstPageCommand
        {
            get
            {
                // Same pattern as the document command. It is enabled only while FirstPageID is
                // set, and the ID and name are cleared as a pair.
                if (_ClearFirstPageCommand is null)
                    _ClearFirstPageCommand = new RelayICommand(
                        p => vModel.FirstPageID is not null,
                        p => { vModel.FirstPageID = null; vModel.FirstPageName = null; });
                return _ClearFirstPageCommand;
            }
        }
        public ICommand ClearLastPageCommand
        {
            get
            {
                // Same pattern, for the last page.
                if (_ClearLastPageCommand is null)
                    _ClearLastPageCommand = new RelayICommand(
                        p => vModel.LastPageID is not null,
                        p => { vModel.LastPageID = null; vModel.LastPageName = null; });
                return _ClearLastPageCommand;
            }
        }

        public ICommand ClearTextBlockPageCommand
        {
            get
            {
                // Same pattern, for the text block page.
                if (_ClearTextBlockPageCommand is null)
                    _ClearTextBlockPageCommand = new RelayICommand(
                        p => vModel.TextBlockPageID is not null,
                        p => { vModel.TextBlockPageID = null; vModel.TextBlockPageName = null; });
                return _ClearTextBlockPageCommand;
            }
        }

        public ICommand SelectDocumentCommand
        {
            get
            {
                // Picking a form overwrites the document ID and name together. Nothing changes if
                // the selector is cancelled.
                if (_SelectDocumentCommand is null)
                    _SelectDocumentCommand = new SelectPageCommand(
                        (i, n) => { vModel.DocumentID = i; vModel.DocumentName = n; });

                return _SelectDocumentCommand;
            }
        }
        public ICommand SelectFirstPageCommand
        {
            get
            {
                if (_SelectFirstPageCommand is null)
                    _SelectFirstPageCommand = new SelectPageCommand(
                        (i, n) => { vModel.FirstPageID = i; vModel.FirstPageName = n; });

                return _SelectFirstPageCommand;
            }
        }
        public ICommand SelectLastPageCommand
        {
            get
            {
                if (_SelectLastPageCommand is null)
                    _SelectLastPageCommand = new SelectPageCommand(
                        (i, n) => { vModel.LastPageID = i; vModel.LastPageName = n; });

                return _SelectLastPageCommand;
            }
        }
        public ICommand SelectTextBlockPageCommand
        {
            get
            {
                if (_SelectTextBlockPageCommand is null)
                    _SelectTextBlockPageCommand = new SelectPageCommand(
                        (i, n) => { vModel.TextBlockPageID = i; vModel.TextBlockPageName = n; });

                return _SelectTextBlockPageCommand;
            }
        }
        /// <summary>
        /// Cancel the dialog, when cancel button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Accept the dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Opens a DruckFormularAuswahl and hands the chosen form's ID and Bezeichnung to the
        /// supplied setter. It is always executable and ignores the command parameter.
        /// </summary>
        class SelectPageCommand : CommandBase
        {
            readonly Action<long, string> setAction;
            public SelectPageCommand(Action<long, string> setAction)
            {
                this.setAction = setAction;
            }
            public override bool CanExecute(object parameter) => true;

            public override void Execute(object parameter)
            {
                // The parameterless constructor allows a form to be picked directly from a file as
                // well as from the list.
                var selector = new DruckFormularAuswahl();
                // The setter runs only when the selector is accepted. A cancelled or closed
                // selector leaves the model unchanged.
                if (selector.ShowDialog() == true)
                {
                    setAction.Invoke(selector.Formular.ID, selector.Formular.Bezeichnung);
                }
            }
        }
    }
}
