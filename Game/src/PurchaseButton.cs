/*
 * Fills a store button's title, description and price from the purchasable item whose SKU sits at
 * purchaseIndex in the game's SKU list, refreshing on every enable, and Buy hands that same SKU to
 * the store dialog.
 */
using UnityEngine;

public class PurchaseButton : MonoBehaviour
{
	public int purchaseIndex;

	public TextContainer titleContainer;
	public TextContainer descriptionContainer;
	public TextContainer priceContainer;
	
	
	void OnEnable ()
	{
		if(purchaseIndex < Game.Instance.AvailableSkus.Count)
		{
			PurchasableItem item = Unibiller.GetPurchasableItemById(Game.Instance.AvailableSkus[purchaseIndex]);
			if(item != null)
			{
				if(item.localizedTitle != null)
				{
					var title = item.localizedTitle;
					// Title is cut before the first '(' unless it is the first character, so "Gems
					// (Game)" shows "Gems " with its trailing space.
					var parenIndex = item.localizedTitle.IndexOf('(');
					if(parenIndex > 0)
					{
						title = title.Substring(0, parenIndex);
					}
					titleContainer.SetText(title);
				}
				
				if(item.localizedDescription != null)
				{
					descriptionContainer.SetText(item.localizedDescription);
				}
				
				if(item.localizedPriceString != null)
				{
					priceContainer.SetText(item.localizedPriceString);
				}
				else
				{
					// Clearing keeps stale price text from showing.
					priceContainer.SetText(string.Empty);
				}
			}
			else
			{
				Debug.LogError("PurchaseButton: SKU: " + Game.Instance.AvailableSkus[purchaseIndex] + " is invalid");
			}
		}
		else
		{
			Debug.LogError("PurchaseButton: Index: " + purchaseIndex + " is invalid");
		}
	}
	
	void Buy()
	{
		StoreDialog.Instance.Purchase(Game.Instance.AvailableSkus[purchaseIndex], () =>
			{
				Debug.Log("purchase complete");
			});
	}
}
