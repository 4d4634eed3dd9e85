/*
 * Represents a unit-of-measure row in the "Mengeneinheit" table. It holds a name and an ID whose
 * column is "idMengeneinheit". MengeneinheitExtension joins this table to pull the name into other
 * objects.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Mengeneinheit
    /// </summary>
    [TableName("Mengeneinheit")]
    public class Mengeneinheit : MappableObjectID
    {
        #region Fields

        private string _Bezeichnung;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Bezeichnung
        /// </summary>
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

        /// <summary>
        /// ID
        /// </summary>
        [Mappable("idMengeneinheit")]
        public override long ID
        {
            // Overridden only to map ID to the column "idMengeneinheit".
            get => base.ID;
            set => base.ID = value;
        }

        #endregion Properties
    }
}
