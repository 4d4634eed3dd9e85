using de.BrileTia.Core.Mapper;
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Der Lieferant
    /// </summary>
    [TableName("Lieferant")]
    public class LieferantBase : Person
    {
        /// <summary>
        /// Nullable; null means no separate inquiry address is set.
        /// </summary>
        private Int64? _Anfrageadresse;
        /// <summary>
        /// Die Anfrageadresse
        /// </summary>
        [Mappable(nameof(Anfrageadresse))]
        public Int64? Anfrageadresse
        {
            get
            {
                return _Anfrageadresse;
            }
            set
            {
                _Anfrageadresse = value;
                RaisePropertyChanged(nameof(Anfrageadresse));
            }
        }

        /// <summary>
        /// Holds the ID of an Ansprechpartner linked through its own ID; null means no
        /// particular contact person is chosen.
        /// </summary>
        private System.Int64? _AnfrageAnsprechpartner;
        /// <summary>
        /// Die ID des Ansprechpartners an welchen die Anfrage gesendet wird
        /// </summary>
        [Mappable(nameof(AnfrageAnsprechpartner))]
        [Relation(typeof(Ansprechpartner), nameof(Ansprechpartner.ID))]
        public System.Int64? AnfrageAnsprechpartner
        {
            get
            {
                return _AnfrageAnsprechpartner;
            }
            set
            {
                _AnfrageAnsprechpartner = value;
                RaisePropertyChanged(nameof(AnfrageAnsprechpartner));
            }
        }

        /// <summary>
        /// The ID is stored in column idLieferant.
        /// </summary>
        [Mappable("idLieferant")]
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

        /// <summary>
        /// Nullable; null means no default last page is printed for this supplier.
        /// </summary>
        private Int64? _StandardLetztSeite;
        /// <summary>
        /// Die letzte Seite, welche standardmäßig auf Dokumente gedruckt wird, die an diesen Lieferanten versendet werden
        /// </summary>
        [Mappable(nameof(StandardLetztSeite))]
        public Int64? StandardLetztSeite
        {
            get
            {
                return _StandardLetztSeite;
            }
            set
            {
                _StandardLetztSeite = value;
                RaisePropertyChanged(nameof(StandardLetztSeite));
            }
        }
    }
}
