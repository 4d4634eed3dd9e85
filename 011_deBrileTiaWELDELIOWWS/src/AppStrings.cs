namespace de.BrileTia.WELDELIO.WWS
{
    /// <summary>
    /// Keys of the application's strings (Resources/Langs), named with nameof so a missing key
    /// fails at compile time.
    /// </summary>
    public static class AppStrings
    {
        public const string assignment = nameof(assignment);
        public const string assignmentPositions = nameof(assignmentPositions);
        public const string bill = nameof(bill);
        public const string billsOfMaterial = nameof(billsOfMaterial);
        public const string deliveryNote = nameof(deliveryNote);
        public const string docket = nameof(docket);
        public const string evaluations = nameof(evaluations);
        public const string materialProvision = nameof(materialProvision);
        public const string materialProvisionTool = nameof(materialProvisionTool);
        public const string offer = nameof(offer);
        public const string offerConfirmation = nameof(offerConfirmation);
        public const string offerPositions = nameof(offerPositions);
        public const string order = nameof(order);
        public const string partialBill = nameof(partialBill);
        public const string supplierInquiries = nameof(supplierInquiries);
        public const string workPlan = nameof(workPlan);
    }
}
