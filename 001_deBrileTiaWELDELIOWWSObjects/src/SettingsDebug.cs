using System;
using de.BrileTia.Core.UI;
using System.Xml.Serialization;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [Serializable]
    public class SettingsDebug : NotifyBase
    {
        /// <summary>
        /// Switch for writing queries to a log file.
        /// </summary>
        private bool _LogQuerys;

        /// <summary><c>true</c> if query should be dumpted to a logfile</summary>
        public bool LogQuerys { get { return this._LogQuerys; } set { this._LogQuerys = value; this.RaisePropertyChanged("LogQuerys"); } }
    }
}
