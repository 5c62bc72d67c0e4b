using UnityEngine;

/// <summary>
/// ショップの商品情報
/// </summary>
public class ShopItemData
{
	/// <summary>
	/// Nothing reads the shop item table; the list comes from the billing service.
	/// </summary>
	public void Init()
	{
	}
}
