/*
 * Named supplier specialty whose inherited ID is mapped to the idLieferantenFachgebiet column and
 * whose Bezeichnung raises a change event when set.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class LieferantenFachgebiet : MappableObjectID
    {
        string _Bezeichnung;

        [Mappable(nameof(Bezeichnung))]
        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set
            {
                _Bezeichnung = value;
                RaisePropertyChanged();
            }
        }

        [Mappable("idLieferantenFachgebiet")]
        public override long ID
        {
            get { return base.ID; }
            set { base.ID = value; }
        }
    }
}
