/*
 * Lets the user pick a target file and writes the given mappable object to it by calling
 * MappableObjectFile.Save, with the file and value types fixed by the type arguments. Execute
 * shows a save-file dialog using the filter given to the constructor. Save errors are caught and
 * shown to the user rather than passed on to the caller.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

using Microsoft.Win32;

using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.MappableObjectFiles
{
    class SaveMappableObjectFileCommand<T, TMappableObjectFile, TMappableObjectFileValue> : CommandBase<T>
        where T : IMappable
        where TMappableObjectFile : MappableObjectFile<T, TMappableObjectFileValue>, new()
        where TMappableObjectFileValue : MappableObjectFileValue, new()
    {
        private readonly string saveFileDialogFilter;

        public SaveMappableObjectFileCommand(string saveFileDialogFilter)
        {
            this.saveFileDialogFilter = saveFileDialogFilter;
        }

        /// <summary>
        /// The command is disabled while there is no object to save, so Execute can hand the
        /// parameter to Save.
        /// </summary>
        public override bool CanExecute(T parameter) => parameter != null;

        public override void Execute(T parameter)
        {
            var saveFileDialog = new SaveFileDialog
            {
                Filter = saveFileDialogFilter
            };

            // Cancel (false) and a null result from the nullable ShowDialog both return here, so
            // no file is written.
            if (saveFileDialog.ShowDialog() != true)
                return;

            try
            {
                MappableObjectFile.Save<T, TMappableObjectFile, TMappableObjectFileValue>(parameter,
                    saveFileDialog.FileName);
            }
            catch (Exception ex)
            {
                MetroMessageBox.ShowError(ex, owner: null);
            }
        }
    }
}
