using System.Collections.Generic;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    /// <summary>
    /// Company data for a document: the firm, its extra fields, its managing directors and the one
    /// chosen to appear in print.
    /// </summary>
    public interface ICompanyInfo
    {
        /// <summary>
        /// Alle Geschäftführer der Firma
        /// </summary>
        List<User> CEOs { get; set; }

        /// <summary>
        /// Die Firma die für diese Angebot zuständig ist im Kontext des Dokuments
        /// </summary>
        FirmenInfo Firma { get; set; }

        /// <summary>
        /// Die zusätzlichen Firmendaten dieser Firma
        /// </summary>
        FirmenInfoFeldCollection FirmaZusatzinfos { get; set; }

        /// <summary>
        /// Der letzte/aktuelle Bearbeiter des Dokuments
        /// </summary>
        User SelectedCEO { get; set; }

        /// <summary>
        /// Der name des letzten Bearbeiters des Dokuments
        /// </summary>
        string SelectedCEOName { get; set; }
    }
}
