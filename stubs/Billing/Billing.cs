// A plain stand-in for the app store's billing: nothing is charged, and a purchase answers unpaid.
// Only a test's own call sets Paid.
public static class Billing
{
    public class Item
    {
        public string id;
    }

    public static bool Paid;

    // the bought item, or null when it was not paid
    public static Item Purchase(string sku)
    {
        return Paid ? new Item { id = sku } : null;
    }
}
