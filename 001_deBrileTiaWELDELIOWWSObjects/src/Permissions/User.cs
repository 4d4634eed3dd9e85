namespace de.BrileTia.WELDELIO.WWS.Objects.Permissions
{
    using de.BrileTia.Core.Mapper;

    /// <summary>
    /// An employee who logs in to the program. The password hash is kept in column Kennwort and
    /// written only by the password dialog.
    /// </summary>
    [TableName("Mitarbeiter")]
    public class User : MappableObjectID
    {
        [Mappable(nameof(Anzeigename))]
        public string Anzeigename
        {
            get => _Anzeigename;
            set
            {
                _Anzeigename = value;
                RaisePropertyChanged();
            }
        }
        private string _Anzeigename;

        [Mappable(nameof(Benutzername))]
        public string Benutzername
        {
            get => _Benutzername;
            set
            {
                _Benutzername = value;
                RaisePropertyChanged();
            }
        }
        private string _Benutzername;

        [Mappable(nameof(EMail))]
        public string EMail
        {
            get => _EMail;
            set
            {
                _EMail = value;
                RaisePropertyChanged();
            }
        }
        private string _EMail;

        [Mappable("idMitarbeiter")]
        public override long ID
        {
            get => base.ID;
            set => base.ID = value;
        }

        /// <summary>
        /// Users flagged as CEO can sign printed documents.
        /// </summary>
        [Mappable(nameof(IsCEO))]
        public bool IsCEO
        {
            get => _IsCEO;
            set
            {
                _IsCEO = value;
                RaisePropertyChanged();
            }
        }
        private bool _IsCEO;

        /// <summary>
        /// New users are enabled.
        /// </summary>
        [Mappable(nameof(IsEnabled))]
        public bool IsEnabled
        {
            get => _IsEnabled;
            set
            {
                _IsEnabled = value;
                RaisePropertyChanged();
            }
        }
        private bool _IsEnabled = true;

        [Mappable(nameof(IsSuperuser))]
        public bool IsSuperuser
        {
            get => _IsSuperuser;
            set
            {
                _IsSuperuser = value;
                RaisePropertyChanged();
            }
        }
        private bool _IsSuperuser;

        [Mappable(nameof(Telefon))]
        public string Telefon
        {
            get => _Telefon;
            set
            {
                _Telefon = value;
                RaisePropertyChanged();
            }
        }
        private string _Telefon;
    }
}
