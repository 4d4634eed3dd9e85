/*
 * Specializes the shared offer and order position list editor for orders. A position built from an
 * article is tied to the current order by its ID, marked as order received, and given the
 * article's name, standard supplier name and quality-check setting. Creating and editing both
 * check the "changeAssignmentPositions" permission. Without it, creating yields no position, while
 * editing still opens the dialog but reports its result with false in place of the dialog's own
 * outcome.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using System;
using System.Collections.Generic;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.WELDELIO.WWS.Resources;
using System.Windows;
using de.BrileTia.WELDELIO.WWS.Permissions;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class AuftragPositionListEditViewModel : AngebotAuftragPositionListEditViewModel<Auftrag>
    {
        public AuftragPositionListEditViewModel(Auftrag auftrag)
            : base(auftrag)
        {

        }

        /// <summary>
        /// Without an order, the editor works on a new, empty Auftrag.
        /// </summary>
        public AuftragPositionListEditViewModel()
            : this(new Auftrag())
        {
        }

        public override string ParentIdPropertyName
        {
            get { return "AuftragID"; }
        }

        protected override AngebotAuftragPosition CreatePositionFromArtikel(Artikel artikel, AngebotAuftragPosition parent, IEnumerable<int> reservedPositionNumbers)
        {
            // The check comes before the base call, so a user without the permission gets null and
            // no position is built.
            if (!PermissionManager.Current.UserHasPermission(typeof(AuftragErstellenBearbeiten), "changeAssignmentPositions"))
            {
                return null;
            }

            var pos = base.CreatePositionFromArtikel(artikel, parent, reservedPositionNumbers);
            pos.AuftragID = ParentItem.ID;
            pos.AuftragErhalten = true;
            pos.ArtikelBezeichnung = artikel.Bezeichnung;
            pos.LieferantName = artikel.StandartLieferantName;
            pos.GuetePruefung = artikel.GuetePruefung;
            return pos;
        }

        protected override ItemEditResult UpdateSelectedItem(ref AngebotAuftragPosition item, bool showKalkulationOnOpen)
        {
            // The dialog opens before the permission check, so any user can view the position;
            // only the reported result changes afterwards, and the dialog's flags are kept.
            var res = new AngebotPositionBearbeiten(ParentItem, item, DeleteCommand, Items, showKalkulationOnOpen).ShowDialogDetailedResult();
            if(!PermissionManager.Current.UserHasPermission(typeof(AuftragErstellenBearbeiten), "changeAssignmentPositions"))
            {
                return new ItemEditResult(false, res.Flags);
            }
            return res;
        }
    }
}
