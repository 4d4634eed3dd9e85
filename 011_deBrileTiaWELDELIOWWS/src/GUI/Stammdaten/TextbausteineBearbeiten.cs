/*
 * List editor for text blocks. It requires "editTextBlocks" and passes a null blacklist to its
 * Infos.
 */
using de.BrileTia.Metro.Dialogs;
using System.Windows;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    [Permissions.Permission("editTextBlocks")]
    class TextbausteineBearbeiten : ListBearbeitenDialog
    {
        public TextbausteineBearbeiten() : base(AppEx.CurrentAppEx.FindString("editTextBlocks"), WindowStartupLocation.CenterOwner, true)
        {
        }

        /// <summary>
        /// A new Infos instance is returned on every read.
        /// </summary>
        public override ListBearbeitenInfos ErstellenBearbeitenInfos => new AuswahlInfos.TextbausteinErstellenBearbeitenInfos(null);

    }
}
