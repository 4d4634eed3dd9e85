/*
 * Lists the print forms, each labelled by a localized description whose key is taken with nameof
 * from AppStrings. Most members also carry a PrintFormCategory naming a member of this same enum,
 * so forms group under Lieferschein, Angebot, Auftrag, Rechnung or Bestellung, and those five
 * point at themselves. Values are implicit, counting from 0 in declaration order.
 */
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Because values are implicit, inserting a member anywhere but the end shifts the number of
    /// every later member.
    /// </summary>
    public enum PrintFormKey
    {
        [LocalizedDescription(nameof(AppStrings.deliveryNote))]
        [PrintFormCategory(Lieferschein)]
        Lieferschein,

        /// <summary>
        /// Supplier inquiries are grouped with the offer forms through the Angebot category.
        /// </summary>
        [LocalizedDescription(nameof(AppStrings.supplierInquiries))]
        [PrintFormCategory(Angebot)]
        Liferantenanfragen,

        [LocalizedDescription(nameof(AppStrings.offer))]
        [PrintFormCategory(Angebot)]
        Angebot,

        [LocalizedDescription(nameof(AppStrings.assignment))]
        [PrintFormCategory(Auftrag)]
        Auftrag,

        [LocalizedDescription(nameof(AppStrings.bill))]
        [PrintFormCategory(Rechnung)]
        Rechnung,

        [LocalizedDescription(nameof(AppStrings.order))]
        [PrintFormCategory(Bestellung)]
        Bestellung,

        [LocalizedDescription(nameof(AppStrings.partialBill))]
        [PrintFormCategory(Rechnung)]
        Teilrechung,

        [LocalizedDescription(nameof(AppStrings.docket))]
        [PrintFormCategory(Auftrag)]
        Warenbegleitschein,

        [LocalizedDescription(nameof(AppStrings.workPlan))]
        [PrintFormCategory(Auftrag)]
        Arbeitsplan,

        [LocalizedDescription(nameof(AppStrings.materialProvision))]
        [PrintFormCategory(Auftrag)]
        Materialbeistellung,

        [LocalizedDescription(nameof(AppStrings.offerConfirmation))]
        [PrintFormCategory(Auftrag)]
        AuftragBestaetigung,

        /// <summary>
        /// Carries no PrintFormCategory, like Auswetungsliste below, so it belongs to none of the
        /// category groups.
        /// </summary>
        [LocalizedDescription(nameof(AppStrings.billsOfMaterial))]
        Stueckliste,

        [LocalizedDescription(nameof(AppStrings.evaluations))]
        Auswetungsliste,

        [LocalizedDescription(nameof(AppStrings.offerPositions))]
        [PrintFormCategory(Angebot)]
        AngebotPositionen,

        [LocalizedDescription(nameof(AppStrings.assignmentPositions))]
        [PrintFormCategory(Auftrag)]
        AuftragPositionen,

        /// <summary>
        /// Bills made from a delivery note print with their own form in the Rechnung category.
        /// </summary>
        [LocalizedDescription(nameof(AppStrings.billForDeliveryNote))]
        [PrintFormCategory(Rechnung)]
        RechnungFuerLieferung
    }
}
