/*
 * Country record keyed by its code, whose setters shorten the input to the column widths before
 * raising change events.
 */
using System;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [TableName("Land")]
    public class Land : MappableWWSObject
    {
        string _Kuerzel;
        string _Name;

        [PrimaryKey, Mappable("Kuerzel")]
        public string Kuerzel
        {
            get { return _Kuerzel; }
            set
            {
                // The code goes through ClampStringLength(4) and is then uppercased, so "deu" is
                // stored as "DEU" and input in different case yields the same primary key.
                _Kuerzel = value.ClampStringLength(4).ToUpper();
                RaisePropertyChanged();
            }
        }


        [Mappable("Name")]
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value.ClampStringLength(45);
                RaisePropertyChanged();
            }
        }

    }
}
