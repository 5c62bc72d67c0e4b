/*
 * Fills one shop row from sku info: the price, title and description go into child labels, and the
 * buy button gets the sku plus an On or Off status. The status comes from finding the sku's
 * product id in the purchase listener's id list and asking SaveManager whether the flag for that
 * product is set.
 */
using UnityEngine;

public class ShopBuyItem : MonoBehaviour
{
	public void Init(int index, GoogleSkuInfo skuInfo)
	{
		Transform money = transform.FindChild("LabelMoney");
		UILabel moneyLabel = money.GetComponent<UILabel>();
		moneyLabel.text = skuInfo.price;
		Transform infoTitle = transform.FindChild("LabelInfoTitle");
		UILabel titleLabel = infoTitle.GetComponent<UILabel>();
		// Removes a fixed suffix from the store title before showing it; a title without that
		// suffix is unchanged.
		titleLabel.text = skuInfo.title.Replace("(Robot Construction R)", string.Empty);
		Transform infoText = transform.FindChild("LabelInfoText");
		UILabel textLabel = infoText.GetComponent<UILabel>();
		textLabel.text = skuInfo.description;

		Transform buy = transform.FindChild("ButtonBuy");
		ShopButtonBase button = buy.GetComponent<ShopButtonBase>();

		// This default On stays in place when the product id is not in the listener's list.
		ButtonModule.Status status = ButtonModule.Status.On;
		// The loop index is a position in the id list, and the cases below compare it with
		// ProductIDList values, so the id list and that enum must stay in the same order.
		for (int i = 0; i < PurchaseEventListener.Instance.ProductId.Length; i++ )
		{
			if(PurchaseEventListener.Instance.ProductId[i] == skuInfo.productId)
			{
				bool bNoProduct = false;
				switch (i)
				{
					case (int)ProductIDList.NoconAdNondisplay:
					{
						bNoProduct = SaveManager.Instance.IsNoconAdNondisplay();
						break;
					}
					case (int)ProductIDList.NoconVpChecker:
					{
						bNoProduct = SaveManager.Instance.IsNoconVpChecker();
						break;
					}
					case (int)ProductIDList.NoconBattlespeedx2:
					{
						bNoProduct = SaveManager.Instance.IsNoconBattlespeedx2();
						break;
					}
					case (int)ProductIDList.NoconBattlespeedx4:
					{
						bNoProduct = SaveManager.Instance.IsNoconBattlespeedx4();
						break;
					}
					case (int)ProductIDList.NoconBattlespeedx8:
					{
						bNoProduct = SaveManager.Instance.IsNoconBattlespeedx8();
						break;
					}
					// The eight hangar entries map to IsNoconAddHangar slots 0 to 7; for example,
					// NoconAddHanger3 asks for slot 2.
					case (int)ProductIDList.NoconAddHanger1:
					{
						bNoProduct = SaveManager.Instance.IsNoconAddHangar(0);
						break;
					}
					case (int)ProductIDList.NoconAddHanger2:
					{
						bNoProduct = SaveManager.Instance.IsNoconAddHangar(1);
						break;
					}
					case (int)ProductIDList.NoconAddHanger3:
					{
						bNoProduct = SaveManager.Instance.IsNoconAddHangar(2);
						break;
					}
					case (int)ProductIDList.NoconAddHanger4:
					{
						bNoProduct = SaveManager.Instance.IsNoconAddHangar(3);
						break;
					}
					case (int)ProductIDList.NoconAddHanger5:
					{
						bNoProduct = SaveManager.Instance.IsNoconAddHangar(4);
						break;
					}
					case (int)ProductIDList.NoconAddHanger6:
					{
						bNoProduct = SaveManager.Instance.IsNoconAddHangar(5);
						break;
					}
					case (int)ProductIDList.NoconAddHanger7:
					{
						bNoProduct = SaveManager.Instance.IsNoconAddHangar(6);
						break;
					}
					case (int)ProductIDList.NoconAddHanger8:
					{
						bNoProduct = SaveManager.Instance.IsNoconAddHangar(7);
						break;
					}
				}

				// A bought product gives Off; one not bought, or an id that matches no product,
				// gives On. If the id appears more than once, the last match wins.
				status = bNoProduct ? ButtonModule.Status.Off : ButtonModule.Status.On;
			}
		}

		button.SetSkuInfo(skuInfo);
		button.ChangeStatus(status);
	}
}
