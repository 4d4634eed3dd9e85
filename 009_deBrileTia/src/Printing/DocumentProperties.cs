/*
 * Bindable metadata for a document in print preview: date, group name, preview flag, name and page
 * size. Every setter raises PropertyChanged without comparing the new value with the old one.
 * IsPreview and Size also raise the internal CriticalPropertyChanged event.
 */
using System;
using System.Windows;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;

namespace de.BrileTia.Printing
{
    /// <summary>
    /// Describes properties of the ducument that is loaded into the print preview window.
    /// </summary>
    public class DocumentProperties : NotifyBase, ICloneable<DocumentProperties>, ICloneable
    {
        #region Fields

        private DateTime _Date;
        private string _GroupName;
        private bool _IsPreview;
        private string _Name;
        private Size _Size;
        #endregion

        #region Events and Delegates

        /// <summary>
        /// The event is internal, so code outside the assembly sees only PropertyChanged.
        /// </summary>
        internal event EventHandler CriticalPropertyChanged;

        #endregion

        #region Public Properties

        public DateTime Date
        {
            get
            {
                return this._Date;
            }
            set
            {
                this._Date = value;
                this.RaisePropertyChanged("Date");
            }
        }

        public string GroupName
        {
            get
            {
                return this._GroupName;
            }

            set
            {
                this._GroupName = value;
                this.RaisePropertyChanged("GroupName");
            }
        }

        public bool IsPreview
        {
            get
            {
                return this._IsPreview;
            }

            set
            {
                this._IsPreview = value;
                this.RaisePropertyChanged("IsPreview");
                // For the same assignment, this fires after PropertyChanged.
                this.OnCriticalPropertyChanged();
            }
        }

        public string Name
        {
            get
            {
                return this._Name;
            }

            set
            {
                this._Name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        public Size Size
        {
            get
            {
                return this._Size;
            }

            set
            {
                this._Size = value;
                this.RaisePropertyChanged("Size");
                this.OnCriticalPropertyChanged();
            }
        }
        #endregion

        #region Public Methods and Operators

        public DocumentProperties Clone()
        {
            // Copies the five values through the setters into a new object; event subscriptions
            // are not copied, so the copy's notifications reach nobody until someone subscribes.
            return new DocumentProperties
            {
                Date = this.Date,
                GroupName = this.GroupName,
                IsPreview = this.IsPreview,
                Name = this.Name,
                Size = this.Size,
            };
        }
        #endregion
        #region Explicit Interface Methods

        object ICloneable.Clone()
        {
            // The untyped ICloneable path delegates to the typed copy.
            return Clone();
        }
        #endregion

        #region Methods

        protected void OnCriticalPropertyChanged()
        {
            // With no subscribers, nothing happens.
            this.CriticalPropertyChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Proxy_CriticalPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.OnCriticalPropertyChanged();
        }

        #endregion

    }
}
