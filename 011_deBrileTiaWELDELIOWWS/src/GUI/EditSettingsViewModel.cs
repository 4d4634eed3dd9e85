using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Edits a copy of the settings, so cancelling the dialog leaves the current ones untouched.
    /// Without current settings (first start) a new settings object is edited.
    /// </summary>
    internal class EditSettingsViewModel : NotifyBase
    {
        private readonly string originalDataBase;

        public EditSettingsViewModel(LocalApplicationSettings current)
        {
            Settings = current == null ? new LocalApplicationSettings() : current.XmlSerializeString().XmlDeserialize<LocalApplicationSettings>();
            originalDataBase = current?.DataBase.XmlSerializeString();
        }

        public LocalApplicationSettings Settings { get; }

        /// <summary>
        /// True when the database part differs from the settings the dialog was opened with (or
        /// there were none).
        /// </summary>
        public bool DBSettingsDidChange => originalDataBase != Settings.DataBase.XmlSerializeString();
    }
}
