/*
 * Customer record mapped to the Kunde table that adds a VAT code column, maps the inherited ID to
 * idKunde and offers StaticKunde, which returns whatever GetStaticPerson yields for this type.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [TableName("Kunde")]
    public class Kunde : Person
    {
        string _MwStKuerzel;

        public static Kunde StaticKunde { get { return GetStaticPerson<Kunde>(); } }

        [Mappable("idKunde")]
        public override long ID
        {
            get { return base.ID; }
            set { base.ID = value; }
        }

        [Mappable("MwStKuerzel"), MessageItemIgnore]
        public string MwStKuerzel
        {
            get { return _MwStKuerzel; }
            set
            {
                _MwStKuerzel = value;
                RaisePropertyChanged();
            }
        }
    }
}
