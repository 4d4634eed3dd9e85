using System;
using System.Windows;
using System.Windows.Input;

namespace de.BrileTia.UI.Dialogs
{
    /// <summary>
    /// Action a dialog runs when the key, with the modifiers, is released in it.
    /// </summary>
    public class KeyAction
    {
        public KeyAction(Key key, Action<Window> action, ModifierKeys modifiers = ModifierKeys.None)
        {
            this.Key = key;
            this.Action = action;
            this.Modifiers = modifiers;
        }

        public Action<Window> Action { get; }
        public Key Key { get; }
        public ModifierKeys Modifiers { get; }
    }
}
