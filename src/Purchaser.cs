using UnityEngine;
using Billing;

/// <summary>
/// On "music": buys the coin packs from the app store and hands each paid one to GameManager.
/// </summary>
public class Purchaser : MonoBehaviour {

	public void BuyConsumable(string productId) {
		if (AppStore.Purchase(productId)) {
			GameManager.getInstance().purchansedCallback(productId);
		} else {
			Debug.Log("purchase failed: " + productId);
		}
	}
}
