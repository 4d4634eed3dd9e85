using System.Windows.Input;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
    /// <summary>
    /// One entry of the error list of the import window.
    /// </summary>
    public interface ICSVValidationResult
    {
        /// <summary>
        /// Runs on double-click of the entry; may be null.
        /// </summary>
        ICommand DoubleClickCommand { get; }
        string ErrorSource { get; }
        string Message { get; }
        ErrorType Type { get; }
    }

    /// <summary>
    /// A validation message whose text is the string resource of the given key.
    /// </summary>
    internal class ErrorFromResourceString : ICSVValidationResult
    {
        public ErrorFromResourceString(ErrorType type, string resourceKey, params object[] args)
        {
            Type = type;
            ResourceKey = resourceKey;
            this.args = args;
        }
        readonly object[] args;

        public ICommand DoubleClickCommand => null;
        public string ErrorSource => null;
        public string Message => StringResourceLoader.Instance.FindString(ResourceKey, args);
        public string ResourceKey { get; }
        public ErrorType Type { get; }
    }
}
