/*
 * Base class for objects that raise PropertyChanged. Notifications are suppressed while
 * IsInitializing is true. Whenever the initialization state changes, a change with an empty name
 * is raised, which INotifyPropertyChanged listeners read as "all properties changed". The event
 * field is marked NonSerialized so that subscribers are not serialized with the object.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace de.BrileTia.Core.UI
{
    [Serializable()]
    public abstract class NotifyBase
        : InitObject, INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the change of the property that the expression names, e.g. () => Items.
        /// </summary>
        public void RaisePropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> property)
        {
            // Only a member access expression is accepted. Any other body fails the cast with an
            // InvalidCastException.
            this.RaisePropertyChanged(((System.Linq.Expressions.MemberExpression)property.Body).Member.Name);
        }

        public virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            // Nothing is raised during initialization. The empty-name change raised when
            // initialization state changes covers those properties.
            if (this.IsInitializing)
            {
                return;
            }

            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        protected override void OnIsInitializingChanged(bool isInitializing)
        {
            base.OnIsInitializingChanged(isInitializing);

            this.RaisePropertyChanged(string.Empty);
        }
    }
}
