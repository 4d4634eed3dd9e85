using System;

namespace de.BrileTia.WELDELIO.WWS
{
    [Serializable()]
    public class SettingsException : System.Exception
    {
        /// <summary>
        /// The only constructor, so every throw passes a message and an inner exception.
        /// </summary>
        public SettingsException(string message, System.Exception inner) : base(message, inner)
        {

        }
    }
}
