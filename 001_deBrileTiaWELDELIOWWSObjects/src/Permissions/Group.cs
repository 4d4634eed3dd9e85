namespace de.BrileTia.WELDELIO.WWS.Objects.Permissions
{
    using de.BrileTia.Core.Mapper;

    /// <summary>
    /// A group of users.
    /// </summary>
    [TableName("Gruppe")]
    public class Group : MappableObjectID
    {
        [Mappable(nameof(Bezeichnung))]
        public string Bezeichnung
        {
            get => _Bezeichnung;
            set
            {
                _Bezeichnung = value;
                RaisePropertyChanged();
            }
        }
        private string _Bezeichnung;

        [Mappable("idGruppe")]
        public override long ID
        {
            get => base.ID;
            set => base.ID = value;
        }
    }
}
