/*
 * Four edit groups: calculation, product, supplier feedback and child items.
 */
namespace de.BrileTia.WELDELIO.WWS.Resources.Helper
{
	public enum EditGroup
	{
		Calculation,
		Product,
		SupplierFeedback,
		ChildItems
	}
}
