/*
 * Abstract base for notifications that act as their own WPF command. Article, due date and
 * identification fields are marked Mappable so the mapper can fill them. Subclasses supply
 * Execute, and CanExecute defaults to true. Two notifications count as equal when their Source,
 * Name, Identification, Kommissionsnummer and DueOn all match; the article fields are ignored.
 */
using System;
using System.Windows.Input;
using de.BrileTia.Core.Mapper;
using de.BrileTia.WELDELIO.WWS.GUI.Notifications.Sources;

namespace de.BrileTia.WELDELIO.WWS.GUI.Notifications
{
    internal abstract class Notification : MappableNotifyBase, ICommand, IEquatable<Notification>
    {
        #region Other Members

        [Mappable] public string ArtikelBezeichnung { get; set; }

        [Mappable] public string ArtikelTeileKennzeichnung { get; set; }

        [Mappable] public string ArtikelVersorgungsnummer { get; set; }

        [Mappable] public DateTime? DueOn { get; set; }

        [Mappable] public string Identification { get; set; }

        [Mappable] public string Kommissionsnummer { get; set; }

        [Mappable] public string Name { get; set; }

        /// <summary>
        /// Source has no Mappable attribute, so it is set directly rather than by the mapper. It
        /// still takes part in equality.
        /// </summary>
        public NotificationSource Source { get; set; }

        /// <inheritdoc />
        public virtual bool CanExecute(object parameter) => true;

        /// <inheritdoc />
        public event EventHandler CanExecuteChanged
        {
            // Handlers are forwarded to CommandManager.RequerySuggested, so bound controls
            // re-query CanExecute whenever WPF suggests it.
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <inheritdoc />
        public abstract void Execute(object parameter);

        /// <inheritdoc />
        public virtual bool Equals(Notification other)
        {
            if (other == null) return false;
            // Source is compared by reference with !=, unlike the strings, which compare by value.
            if (Source != other.Source) return false;
            if (Name != other.Name) return false;
            if (Identification != other.Identification) return false;
            if (Kommissionsnummer != other.Kommissionsnummer) return false;
            if (DueOn != other.DueOn) return false;
            return true;
        }

        #endregion Other Members
    }
}
