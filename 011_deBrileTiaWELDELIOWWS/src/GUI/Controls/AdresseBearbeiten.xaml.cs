namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
    using de.BrileTia.WELDELIO.WWS.Objects;
    using de.BrileTia.UI;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaktionslogik für AdresseBearbeiten.xaml
    /// </summary>
    internal partial class AdresseBearbeiten : UserControl
    {
        /// <summary>
        /// Registered as a dependency property so the host view can bind a shared country list into
        /// this editor instead of the editor building its own.
        /// </summary>
        public static readonly DependencyProperty LandListeProperty = DependencyProperty.Register("LandListe", typeof(LandListEditViewModel), typeof(AdresseBearbeiten));

        public AdresseBearbeiten()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// WPF bindings call SetValue directly and skip this wrapper, so any logic added to the
        /// setter would not run for bound values.
        /// </summary>
        public LandListEditViewModel LandListe
        {
            get => (LandListEditViewModel)GetValue(LandListeProperty);
            set
            {
                SetValue(LandListeProperty, value);
            }
        }
    }
}
