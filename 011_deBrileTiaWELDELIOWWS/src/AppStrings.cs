namespace de.BrileTia.WELDELIO.WWS
{
    /// <summary>
    /// Keys of the application's strings (Resources/Langs), named with nameof so a missing key
    /// fails at compile time.
    /// </summary>
    public static class AppStrings
    {
        /// <summary>
        /// Each value is the constant's own name, so renaming a constant changes the key looked up;
        /// the resources must be renamed with it.
        /// </summary>
        public const string amount = nameof(amount);
        public const string articleDesignation = nameof(articleDesignation);
        /// <summary>
        /// Also passed as a literal key in AuftragErstellenBearbeitenViewModel, which a rename here
        /// does not update.
        /// </summary>
        public const string assignment = nameof(assignment);
        public const string assignmentPositions = nameof(assignmentPositions);
        public const string bill = nameof(bill);
        public const string billForDeliveryNote = nameof(billForDeliveryNote);
        public const string billsOfMaterial = nameof(billsOfMaterial);
        public const string commissionNumber = nameof(commissionNumber);
        public const string date = nameof(date);
        public const string deliveredAmount = nameof(deliveredAmount);
        public const string deliveryNote = nameof(deliveryNote);
        public const string docket = nameof(docket);
        public const string evaluations = nameof(evaluations);
        public const string excpectedDateOfDelivery = nameof(excpectedDateOfDelivery);
        public const string extraCost1 = nameof(extraCost1);
        public const string extraCost2 = nameof(extraCost2);
        public const string materialProvision = nameof(materialProvision);
        public const string materialProvisionTool = nameof(materialProvisionTool);
        public const string offer = nameof(offer);
        public const string offerConfirmation = nameof(offerConfirmation);
        public const string offerPositions = nameof(offerPositions);
        public const string order = nameof(order);
        public const string partialBill = nameof(partialBill);
        public const string partsIdentification = nameof(partsIdentification);
        public const string position = nameof(position);
        public const string status = nameof(status);
        public const string statusPosition = nameof(statusPosition);
        public const string supplierInquiries = nameof(supplierInquiries);
        public const string totalPriceNet = nameof(totalPriceNet);
        public const string unitCostNet = nameof(unitCostNet);
        public const string unitType = nameof(unitType);
        public const string workPlan = nameof(workPlan);
    }
}
