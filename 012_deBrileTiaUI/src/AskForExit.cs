using System;
using System.Windows;
using System.Windows.Input;

namespace de.BrileTia.UI
{
    /// <summary>
    /// Asks before a window with unsaved changes closes: Yes saves and closes, No closes without
    /// saving, Cancel keeps the window open.
    /// </summary>
    public static class AskForExit
    {
        public static void RegisterAskForExit(Window window, Func<bool> hasUnsavedChanges, Func<ICommand> getSaveCommand)
        {
            window.Closing += (sender, e) =>
            {
                if (e.Cancel || !hasUnsavedChanges())
                {
                    return;
                }
                switch (MessageBox.Show(window, AppEx.AppFindString("saveUnsavedChanges"), window.Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
                {
                    case MessageBoxResult.Yes:
                        // A save that cannot run keeps the window open, so nothing is lost.
                        ICommand save = getSaveCommand();
                        if (save != null && save.CanExecute(null))
                        {
                            save.Execute(null);
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                        break;
                    case MessageBoxResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            };
        }
    }
}
