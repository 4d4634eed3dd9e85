/*
 * Fixed validation message with a severity, the source of the error, the text and an optional
 * command to run on double-click.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using System;
using System.Windows.Input;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
    public class ValidationError : ICSVValidationResult
    {
        public ValidationError(ErrorType type = ErrorType.Information, string errorSource = null, string message = null, Action<ValidationError> doubleClickAction = null)
        {
            Type = type;
            ErrorSource = errorSource;
            Message = message;

            // The action is wrapped so it receives this error; without an action,
            // DoubleClickCommand stays null.
            if (doubleClickAction != null)
            {
                DoubleClickCommand = new RelayICommand(p => doubleClickAction(this));
            }
        }
        /// <summary>
        /// Takes a ready command instead and stores it as given, null included.
        /// </summary>
        public ValidationError(ErrorType type, string errorSource, string message, ICommand doubleClickCommand)
        {
            Type = type;
            ErrorSource = errorSource;
            Message = message;
            DoubleClickCommand = doubleClickCommand;
        }

        public ICommand DoubleClickCommand { get; }
        public string ErrorSource { get; }
        public string Message { get; }
        public ErrorType Type { get; }
    }
}
