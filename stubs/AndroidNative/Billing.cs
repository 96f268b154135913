// Stand-in for the Android native plugin's billing: answers unpaid, at once, unless a test marks a product paid.
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

public class BillingPurchase
{
    public string SKU { get; set; }
}

public class BillingResult
{
    public bool isSuccess { get; set; }
    public BillingPurchase purchase { get; set; } // null unless a paid product succeeded
}

public class BillingInventory
{
    internal readonly HashSet<string> Paid = new HashSet<string>();

    public bool IsProductPurchased(string sku)
    {
        return Paid.Contains(sku);
    }
}

public class AndroidInAppPurchaseManager : EventDispatcher
{
    public readonly BillingInventory inventory = new BillingInventory();

    public void loadStore()
    {
        Debug.Log("[AndroidNative] load store");
        dispatch("on_billing_setup_finished", new BillingResult { isSuccess = true });
    }

    public void retrieveProducDetails()
    {
        Debug.Log("[AndroidNative] retrieve product details");
        dispatch("on_retrieve_produc_finished", new BillingResult { isSuccess = true });
    }

    public void purchase(string sku)
    {
        var paid = inventory.Paid.Contains(sku);
        Debug.Log("[AndroidNative] purchase " + sku + (paid ? ": paid" : ": unpaid"));
        dispatch("on_product_purchased", Answer(paid, sku));
    }

    // Consuming a paid product succeeds and makes it unpaid again; an unpaid one fails.
    public void consume(string sku)
    {
        Debug.Log("[AndroidNative] consume " + sku);
        dispatch("on_product_consumed", Answer(inventory.Paid.Remove(sku), sku));
    }

    // For the host and the tests. Only a test's own call marks a product paid; the example never
    // calls it, so every purchase there fails.
    public void MarkPaidForTest(string sku)
    {
        inventory.Paid.Add(sku);
    }

    private static BillingResult Answer(bool paid, string sku)
    {
        return new BillingResult { isSuccess = paid, purchase = paid ? new BillingPurchase { SKU = sku } : null };
    }
}
