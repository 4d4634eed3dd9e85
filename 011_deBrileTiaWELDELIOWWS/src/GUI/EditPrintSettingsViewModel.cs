/*
 * Drives the print settings screen: the default print settings, one editable default form at a
 * time, and the list of print forms. The settings load in the background on first access. An empty
 * object stands in until the loaded settings replace it through the setter and raise
 * PropertyChanged. Editing a default form and importing a settings file both end in
 * SaveDefaultSettings. Every load, save, import and export shows its errors in a message box
 * instead of throwing them on to the caller.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using UI = de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI {
    internal class EditPrintSettingsViewModel : NotifyBase {
        private RelayICommand<DefaultPrintForm>? _ChangeDefaultFormCommand;
        private DefaultPrintSettings? _DefaultSettings;
        private RelayICommand? _ExportDefaultFormsCommand;
        private DruckFormularListEditViewModel? _Forms;
        private RelayICommand? _ImportDefaultFormsCommand;
        private DefaultPrintForm? _SelectedDefaultPrintForm;

        public ICommand ChangeDefaultFormCommand {
            get {
                // Can run when a form is passed as the parameter or one is selected; the parameter
                // wins when both are present.
                return _ChangeDefaultFormCommand ?? (_ChangeDefaultFormCommand = new RelayICommand<DefaultPrintForm>(
                    p => p != null || SelectedDefaultPrintForm != null,
                    p => {
                        DefaultPrintForm defaultPrintForm = p ?? SelectedDefaultPrintForm!;
                        // The dialog edits a clone, so cancelling leaves the original untouched.
                        // The original only takes the changes on confirm, and then the settings
                        // are saved.
                        var defaultPrintFormClone = defaultPrintForm.Clone();
                        DefaultPrintFormBearbeiten druckFormularBearbeiten = new DefaultPrintFormBearbeiten(defaultPrintFormClone);
                        if (druckFormularBearbeiten.ShowDialog() != true)
                            return;
                        defaultPrintForm.UpdateProperties(defaultPrintFormClone);
                        SaveDefaultSettings();
                    }
                ));
            }
        }
        public DefaultPrintSettings DefaultSettings {
            get {
                // The first read returns a new empty object at once, so bindings never see null.
                // Only this first read starts the background load, because _DefaultSettings is no
                // longer null afterwards.
                if (_DefaultSettings == null) {
                    _DefaultSettings = new DefaultPrintSettings();
                    Task.Run(() => {
                        try {
                            DefaultPrintSettings defaultPrintSettings = DefaultPrintSettings.LoadDefaultPrintSettings();
                            DefaultPrintSettings.LoadAllFormNamesAsync(defaultPrintSettings);
                            // Assigning through the property raises PropertyChanged, so bindings
                            // switch from the placeholder to the loaded settings.
                            DefaultSettings = defaultPrintSettings;
                        } catch (Exception ex) {
                            ex.ShowAsErrorMessageBox(MessageBoxButton.OK);
                            var defaultPrintSettings = new DefaultPrintSettings();
                            DefaultPrintSettings.AddNonExistingKeys(defaultPrintSettings);
                            DefaultSettings = defaultPrintSettings;
                        }
                    });
                }
                return _DefaultSettings;
            }
            set {
                _DefaultSettings = value;
                RaisePropertyChanged(nameof(DefaultSettings));
            }
        }
        public ICommand ExportDefaultFormsCommand {
            get {
                return _ExportDefaultFormsCommand ?? (_ExportDefaultFormsCommand = new RelayICommand(p => {
                    Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog() { Filter = UI.AppEx.CurrentAppEx.FindString("settingsFileFilter") };
                    if (sfd.ShowDialog() != true)
                        return;
                    try {
                        // Writes the current settings to the chosen file. A failed write is
                        // reported and the in-memory settings stay as they are.
                        DefaultPrintSettings.SaveDefaultPrintSettings(DefaultSettings, sfd.FileName);
                    } catch (Exception ex) {
                        ex.ShowAsErrorMessageBox(MessageBoxButton.OK);
                    }
                }));
            }
        }
        /// <summary>
        /// Created on first access with no blacklisted form, so the list shows every print form.
        /// </summary>
        public DruckFormularListEditViewModel Forms {
            get {
                if (_Forms == null) {
                    _Forms = new DruckFormularListEditViewModel();
                }
                return _Forms;
            }
        }
        public ICommand ImportDefaultFormsCommand {
            get {
                return _ImportDefaultFormsCommand ?? (_ImportDefaultFormsCommand = new RelayICommand(p => {
                    Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog() { Filter = UI.AppEx.CurrentAppEx.FindString("settingsFileFilter") };
                    if (ofd.ShowDialog() != true)
                        return;
                    try {
                        // The imported settings replace the current ones and are then saved as the
                        // defaults, so the import lasts beyond this screen. If loading throws, the
                        // current settings stay unchanged.
                        DefaultSettings = DefaultPrintSettings.LoadDefaultPrintSettings(ofd.FileName);
                        DefaultPrintSettings.LoadAllFormNamesAsync(DefaultSettings);
                        SaveDefaultSettings();
                    } catch (Exception ex) {
                        ex.ShowAsErrorMessageBox(MessageBoxButton.OK);
                    }
                }));
            }
        }
        public DefaultPrintForm? SelectedDefaultPrintForm {
            get => _SelectedDefaultPrintForm;
            set {
                _SelectedDefaultPrintForm = value;
                RaisePropertyChanged(nameof(SelectedDefaultPrintForm));
            }
        }

        /// <summary>
        /// Saves through the overload without a file name, unlike the export. Errors are shown, not
        /// thrown, so callers carry on either way.
        /// </summary>
        private void SaveDefaultSettings() {
            try {
                DefaultPrintSettings.SaveDefaultPrintSettings(DefaultSettings);
            } catch (Exception ex) {
                ex.ShowAsErrorMessageBox(MessageBoxButton.OK);
            }
        }
    }
}
