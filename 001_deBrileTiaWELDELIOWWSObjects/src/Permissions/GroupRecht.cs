namespace de.BrileTia.WELDELIO.WWS.Objects.Permissions
{
    using de.BrileTia.Core.Mapper;

    /// <summary>
    /// A permission granted to a group; the row is keyed by the group's ID and the permission.
    /// Every member of the group holds it.
    /// </summary>
    [TableName("GruppeRecht")]
    public class GroupRecht : MappableWWSObject, IAnzeigeRecht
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
        /// The group's ID.
        /// </summary>
        [PrimaryKey, Mappable("idGruppe"), Relation(typeof(Group), nameof(Group.ID))]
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
