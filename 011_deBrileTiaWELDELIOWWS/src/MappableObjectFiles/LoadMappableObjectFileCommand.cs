/*
 * Lets the user pick a file and loads its contents into the given mappable object by calling
 * MappableObjectFile.Load, with the file and value types fixed by the type arguments. Execute
 * shows an open-file dialog using the filter given to the constructor. Load errors are caught and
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
    class LoadMappableObjectFileCommand<T, TMappableObjectFile, TMappableObjectFileValue> : CommandBase<T>
        where T : IMappable
        where TMappableObjectFile : MappableObjectFile<T, TMappableObjectFileValue>, new()
        where TMappableObjectFileValue : MappableObjectFileValue, new()
    {
        private readonly string openFileDialogFilter;

        public LoadMappableObjectFileCommand(string openFileDialogFilter)
        {
            this.openFileDialogFilter = openFileDialogFilter;
        }

        /// <summary>
        /// The command is disabled while there is no target object, so Execute can hand the
        /// parameter to Load.
        /// </summary>
        public override bool CanExecute(T parameter) => parameter != null;

        public override void Execute(T parameter)
        {
            var openFileDialog = new OpenFileDialog
            {
                Filter = openFileDialogFilter
            };

            // ShowDialog returns a nullable bool, so cancel (false) and null both return here and
            // leave the object unchanged.
            if (openFileDialog.ShowDialog() != true)
                return;

            try
            {
                MappableObjectFile.Load<T, TMappableObjectFile, TMappableObjectFileValue>(parameter,
                    openFileDialog.FileName);
            }
            catch (Exception ex)
            {
                MetroMessageBox.ShowError(ex, owner: null);
            }
        }
    }
}
