/*
 * Represents a VAT rate row in the "MwSt" table, identified by its short code Kuerzel rather than
 * a numeric ID. For that reason it derives from MappableWWSObject instead of MappableObjectID.
 */
using System;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [TableName("MwSt")]
    public class MwStSatz : MappableWWSObject
    {
        #region Fields

        private string _Bezeichnung;

        private string _Kuerzel;

        /// <summary>
        /// Rate value, stored as a double.
        /// </summary>
        private double _Satz;

        #endregion Fields

        #region Properties

        [Mappable(nameof(Bezeichnung))]
        public string Bezeichnung
        {
            get => this._Bezeichnung;
            set
            {
                this._Bezeichnung = value;
                this.RaisePropertyChanged();
            }
        }

        [PrimaryKey()]
        [Mappable(nameof(Kuerzel))]
        public string Kuerzel
        {
            get => this._Kuerzel;
            set
            {
                // The value is upper-cased, limited to 4 characters by ClampStringLength, then
                // stripped of spaces, in that order. Example: "ab cd" becomes "AB CD", then "AB
                // C", then "ABC", so spaces count toward the limit. Null stays null through the ?.
                // chain.
                this._Kuerzel = value?.ToUpper()?.ClampStringLength(4)?.Replace(" ", "");
                this.RaisePropertyChanged();
            }
        }

        [Mappable(nameof(Satz))]
        public double Satz
        {
            get => this._Satz;
            set
            {
                this._Satz = value;
                this.RaisePropertyChanged();
            }
        }

        #endregion Properties
    }
}
