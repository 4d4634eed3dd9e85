using System;
using de.BrileTia.Core.UI;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Connection to the MySQL/MariaDB database.
    /// </summary>
    [Serializable]
    public class SettingsDataBaseInfo : NotifyBase
    {
        /// <summary>Size of the connection pool.</summary>
        public int ConnectionCount { get; set; } = 10;

        public string Database { get; set; }

        /// <summary>Rows a list loads at most.</summary>
        public int DefaultLimit { get; set; } = 1000;

        public string Password { get; set; }

        public bool RequireSSL { get; set; }

        public string Server { get; set; }

        public string UserID { get; set; }
    }
}
