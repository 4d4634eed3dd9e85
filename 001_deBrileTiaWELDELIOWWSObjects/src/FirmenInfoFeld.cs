/*
 * Maps one row of the FirmenInfoFeld table, a named text value belonging to a company-info row.
 * VarName is normalized on every set, to upper case with spaces removed. FirmenInfoFeldCollection
 * relies on that form when it looks fields up by name.
 */
using de.BrileTia.Core.Mapper;
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [TableName("FirmenInfoFeld")]
    public class FirmenInfoFeld : MappableObjectID
    {
        private string _Bezeichnung;
        [Mappable("Bezeichnung")]
        public string Bezeichnung
        {
            get
            {
                return this._Bezeichnung;
            }
            set
            {
                this._Bezeichnung = value;
                this.RaisePropertyChanged("Bezeichnung");
            }
        }

        private long _FirmaInfoID;
        /// <summary>
        /// The column is FirmenInfo, while the property is spelled FirmaInfoID. It is non-nullable,
        /// so each field belongs to one company-info row.
        /// </summary>
        [Mappable("FirmenInfo")]
        public long FirmaInfoID
        {
            get
            {
                return this._FirmaInfoID;
            }
            set
            {
                this._FirmaInfoID = value;
                this.RaisePropertyChanged("FirmaInfoID");
            }
        }

        [Mappable("idFirmenInfoFeld")]
        public override long ID
        {
            get
            {
                return base.ID;
            }
            set
            {
                base.ID = value;
            }
        }

        private string _VarName;
        [Mappable("VarName")]
        public string VarName
        {
            get
            {
                return this._VarName;
            }
            set
            {
                // For example, "Firma Name" becomes "FIRMANAME", and null stays null. ToUpper uses
                // the current culture.
                this._VarName = value?.ToUpper()?.Replace(" ", "");
                this.RaisePropertyChanged("VarName");
            }
        }

        private string _Wert;
        [Mappable("Wert")]
        public string Wert
        {
            get
            {
                return this._Wert;
            }
            set
            {
                this._Wert = value;
                this.RaisePropertyChanged("Wert");
            }
        }
    }
}
