/*
 * View model for the create/edit user dialog. A null user means create mode with a fresh User;
 * otherwise the given user is edited in place. The group membership and rights lists are built
 * lazily and only in edit mode. Every User property change is forwarded through
 * UserPropertyChanged.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using de.BrileTia.Metro.Dialogs;
using MahApps.Metro.IconPacks;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    class UserErstellenBearbeitenViewModel : Core.UI.NotifyBase
    {
        public event PropertyChangedEventHandler UserPropertyChanged;

        GroupListEditViewModel _Groups = null;
		public GroupListEditViewModel Groups
		{
			get
			{
				// In create mode this getter returns null, and the same holds for UserRechte.
				if (_Groups == null && !IsCreate)
				{
                    _Groups = new GroupListEditViewModel(this.User);
				}
				return _Groups;
			}
		}

        private UserRechtListEditViewModel _UserRechte;
        public UserRechtListEditViewModel UserRechte
        {
            get
            {
                if (_UserRechte == null && !IsCreate)
                {
                    _UserRechte = new UserRechtListEditViewModel(User);
                }
                return _UserRechte;
            }
        }

        public UserErstellenBearbeitenViewModel(User user)
        {
            if (user == null)
            {
                User = new Objects.Permissions.User();
                IsCreate = true;
            }
            else
            {
                User = user;
            }
            User.PropertyChanged += User_PropertyChanged;
        }

        private void User_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-raises the event with the User as sender, not this view model.
            UserPropertyChanged?.Invoke(sender, e);
        }

        public bool IsCreate { get; private set; }
        public User User { get; private set; }
    }
}
