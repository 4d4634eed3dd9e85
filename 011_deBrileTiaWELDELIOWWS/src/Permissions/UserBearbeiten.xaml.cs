/*
 * List-editing dialog for users, shown centred on its owner and marked with the "editUsers"
 * permission attribute.
 */
using de.BrileTia.UI;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    [PermissionAttribute("editUsers")]
    class UserBearbeiten : Metro.Dialogs.ListBearbeitenDialog
    {
        public UserBearbeiten() :base(AppEx.AppFindString("editUsers"), WindowStartupLocation.CenterOwner, true)
        {
            
        }

        /// <summary>
        /// Each access returns a new info instance.
        /// </summary>
        public override Metro.Dialogs.ListBearbeitenInfos ErstellenBearbeitenInfos => new AuswahlInfos.BenutzerBearbeitenListEditInfos();      
    }
}
