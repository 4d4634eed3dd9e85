namespace de.BrileTia.WELDELIO.WWS.Objects.Permissions
{
    using de.BrileTia.Core.Mapper;

    /// <summary>
    /// Membership of a user in a group.
    /// </summary>
    [TableName("MitarbeiterInGruppe")]
    public class MitarbeiterInGruppe : MappableWWSObject
    {
        [PrimaryKey, Mappable("idGruppe"), Relation(typeof(Group), nameof(Group.ID))]
        public long IDGroup
        {
            get => _IDGroup;
            set
            {
                _IDGroup = value;
                RaisePropertyChanged();
            }
        }
        private long _IDGroup;

        [PrimaryKey, Mappable("idMitarbeiter"), Relation(typeof(User), nameof(User.ID))]
        public long IDUser
        {
            get => _IDUser;
            set
            {
                _IDUser = value;
                RaisePropertyChanged();
            }
        }
        private long _IDUser;
    }
}
