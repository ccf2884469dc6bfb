/*
 * On click, buys the product at indexPack in IAPManager's list and reports the same product ID to
 * FBAnalytics.
 */
using UnityEngine;

public class ShopIAPElement : MonoBehaviour
{
	public int indexPack;


	public void Click ()
	{
		IAPManager.instance.BuyProductID (IAPManager.instance.listProducts [indexPack].idProduct);
		FBAnalytics.Instance.OnPurchase(IAPManager.instance.listProducts [indexPack].idProduct);
	}
}
