namespace de.BrileTia.WELDELIO.WWS.Objects.Permissions
{
    using de.BrileTia.Core.Mapper;

    /// <summary>
    /// A permission granted to a user; the row is keyed by the user's ID and the permission.
    /// </summary>
    [TableName("MitarbeiterRecht")]
    public class UserRecht : MappableWWSObject, IAnzeigeRecht
    {
        /// <summary>
        /// Display name of the permission; not stored.
        /// </summary>
        public string AnzeigeName
        {
            get => _AnzeigeName;
            set
            {
                _AnzeigeName = value;
                RaisePropertyChanged();
            }
        }
        private string _AnzeigeName;

        /// <summary>
        /// The user's ID.
        /// </summary>
        [PrimaryKey, Mappable("idMitarbeiter"), Relation(typeof(User), nameof(User.ID))]
        public long ID
        {
            get => _ID;
            set
            {
                _ID = value;
                RaisePropertyChanged();
            }
        }
        private long _ID;

        [PrimaryKey, Mappable(nameof(Permission))]
        public ulong Permission
        {
            get => _Permission;
            set
            {
                _Permission = value;
                RaisePropertyChanged();
            }
        }
        private ulong _Permission;
    }
}
