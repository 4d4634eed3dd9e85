/*
 * Maps a Kostenstelle row: its key column idKostenstelle and a Bezeichnung of up to 64 characters.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects {
    [TableName("Kostenstelle")]
    public class Kostenstelle : MappableObjectID {
        [Mappable("Bezeichnung", MaxStringLength = 64)]
        public string Bezeichnung {
            get => _Bezeichnung;
            set
            {
                // Values longer than the MaxStringLength of 64 are clamped before they are stored.
                _Bezeichnung = value.ClampStringLengthToMappableMaxLength(this);
                RaisePropertyChanged();
            }
        }
        private string _Bezeichnung;

        [Mappable("idKostenstelle")]
        public override long ID { 
            get => base.ID; 
            set => base.ID = value; 
        }
    }
}
