/*
 * Buys an item through Billing; a paid item goes to Game.onPurchaseComplete and then onComplete,
 * while an unpaid one is only logged and calls neither.
 */
using System;
using UnityEngine;

// The store dialog, which holds the purchase buttons.
public class StoreDialog : DialogInterface
{
    public static StoreDialog Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Purchase(string sku, Action onComplete)
    {
        Billing.Item item = Billing.Purchase(sku);
        if (item == null)
        {
            Debug.Log("StoreDialog: the purchase of " + sku + " was not paid");
            return;
        }
        Game.Instance.onPurchaseComplete(item);
        onComplete();
    }
}
