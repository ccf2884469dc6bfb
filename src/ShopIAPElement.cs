using IAPGame;
using UnityEngine;

public class ShopIAPElement : MonoBehaviour
{
	public int indexPack;


	public void Click ()
	{
		// indexPack must be a valid index into listProducts.
		IAPController.Instance.BuyProductID (IAPController.Instance.listProducts [indexPack].idProduct);
		// Analytics is sent when the purchase starts, not on confirmation.
		FBAnalytics.Instance.OnPurchase(IAPController.Instance.listProducts [indexPack].idProduct);
	}
}
