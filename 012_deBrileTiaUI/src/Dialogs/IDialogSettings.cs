using System.Collections.Generic;
using System.Windows;

namespace de.BrileTia.UI.Dialogs
{
    /// <summary>
    /// What a dialog window takes over when it is created.
    /// </summary>
    public interface IDialogSettings
    {
        IList<KeyAction> KeyActions { get; }
        Window Owner { get; }
        bool SaveWindowStates { get; }
        string Title { get; }
        bool Topmost { get; }
        WindowStartupLocation WindowStartupLocation { get; }

        /// <summary>
        /// Values that tell this dialog's saved window state apart from that of other dialogs
        /// shown in the same window type; null for none.
        /// </summary>
        object[] GetSaveWindowStatesFileNameAttribute();
    }

    public class DialogSettings : IDialogSettings
    {
        public DialogSettings(string title, bool topmost, bool saveWindowStates, WindowStartupLocation windowStartupLocation, IList<KeyAction> keyActions = null)
        {
            this.Title = title;
            this.Topmost = topmost;
            this.SaveWindowStates = saveWindowStates;
            this.WindowStartupLocation = windowStartupLocation;
            this.KeyActions = keyActions;
        }

        public IList<KeyAction> KeyActions { get; set; }
        public Window Owner { get; set; }
        public bool SaveWindowStates { get; set; }
        public string Title { get; set; }
        public bool Topmost { get; set; }
        public WindowStartupLocation WindowStartupLocation { get; set; }

        public virtual object[] GetSaveWindowStatesFileNameAttribute() => null;
    }
}
