using System;
using System.Collections.Generic;
using System.Windows;
using de.BrileTia.Core.UI;

namespace de.BrileTia.UI.Dialogs
{
    /// <summary>
    /// A dialog: its settings, and a window of type T made for each Show or ShowDialog.
    /// </summary>
    public abstract class DialogBase<T> : NotifyBase, IDialogSettings where T : Window
    {
        private string _Title;

        /// <summary>
        /// Raised when the dialog's window is loaded.
        /// </summary>
        public event RoutedEventHandler Loaded;

        public bool? DialogResult { get; protected set; }
        public IList<KeyAction> KeyActions { get; set; }
        public Window Owner { get; set; }
        public bool SaveWindowStates { get; set; }
        public bool Topmost { get; set; }

        public virtual string Title
        {
            get { return this._Title; }
            set
            {
                this._Title = value;
                this.RaisePropertyChanged(nameof(this.Title));
            }
        }

        /// <summary>
        /// The window of the last Show or ShowDialog.
        /// </summary>
        public T Window { get; private set; }

        public WindowStartupLocation WindowStartupLocation { get; set; } = WindowStartupLocation.CenterOwner;

        protected abstract bool AllowShow { get; }
        protected abstract bool AllowShowDialog { get; }

        public static implicit operator T(DialogBase<T> dialog) => dialog?.Window;

        public virtual object[] GetSaveWindowStatesFileNameAttribute() => null;

        public void Show()
        {
            if (!this.AllowShow)
            {
                throw new NotSupportedException();
            }
            this.CreateWindow().Show();
        }

        public virtual bool? ShowDialog()
        {
            if (!this.AllowShowDialog)
            {
                throw new NotSupportedException();
            }
            this.DialogResult = this.CreateWindow().ShowDialog();
            return this.DialogResult;
        }

        private T CreateWindow()
        {
            this.Window = this.GetDialogInstance();
            this.Window.Loaded += (s, e) => this.Loaded?.Invoke(this, e);
            return this.Window;
        }

        /// <summary>
        /// A new window for this dialog; it takes over the dialog's settings.
        /// </summary>
        protected abstract T GetDialogInstance();
    }
}
