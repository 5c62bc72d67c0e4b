// Stand-in for Prime31's GooglePurchase (an owned product); only the product id is carried.
public class GooglePurchase
{
	public string productId { get; set; }

	public override string ToString()
	{
		return "GooglePurchase(productId: " + productId + ")";
	}
}
