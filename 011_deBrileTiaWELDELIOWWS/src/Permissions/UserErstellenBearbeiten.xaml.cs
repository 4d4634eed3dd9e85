/*
 * Dialog for creating or editing a User, backed by a view model that is also the DataContext, with
 * OK and Cancel reported through DialogResult. OK is enabled only while the user's Benutzername is
 * not blank, and the view model's UserPropertyChanged event keeps that state current.
 */
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    /// <summary>
    /// Interaktionslogik für UserErstellenBearbeiten.xaml
    /// </summary>
    internal partial class UserErstellenBearbeiten : MahApps.Metro.Controls.MetroWindow
    {
        public UserErstellenBearbeitenViewModel vModel;

        public UserErstellenBearbeiten() : this(null) { }
        public UserErstellenBearbeiten(User user)
        {
            InitializeComponent();

            vModel = new UserErstellenBearbeitenViewModel(user);
            DataContext = vModel;
            

            vModel.UserPropertyChanged += VModel_UserPropertyChanged;
            // Runs the name check once during construction, because no change event has fired yet;
            // without it OK could start enabled for a blank name.
            VModel_UserPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Benutzername"));
        }

        public User User { get => vModel.User; }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Ok_click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void VModel_UserPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "Benutzername")
            {
                ok.IsEnabled = !string.IsNullOrWhiteSpace(vModel.User.Benutzername);
            }
        }
    }
}
