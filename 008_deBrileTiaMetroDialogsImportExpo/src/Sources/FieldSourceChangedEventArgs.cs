/*
 * Event data for FieldSourceBase.Changed, carrying the FieldSourceReloadKind that was passed to
 * RaiseChangedEvent.
 */
using System;

namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    public sealed class FieldSourceChangedEventArgs : EventArgs
    {
        internal FieldSourceChangedEventArgs(FieldSourceReloadKind kind)
        {
            ReloadKind = kind;
        }
        public FieldSourceReloadKind ReloadKind { get; }
    }
}
