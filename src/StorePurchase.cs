public class StorePurchase
{
	public enum PurchaseResult
	{
		Success,
		/// <summary>
		/// The billing service answered that the product was not paid.
		/// </summary>
		NotPaid,
		/// <summary>
		/// The pack or its billing product is unknown.
		/// </summary>
		ProductUnavailable,
	};
}
