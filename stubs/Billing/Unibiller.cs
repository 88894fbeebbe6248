// A plain stand-in for the app store's listing of items: it reads store.txt in persistentDataPath,
// a line an item: id|title|description|price.
using System.IO;
using UnityEngine;

public static class Unibiller
{
    // null when the id is not listed
    public static PurchasableItem GetPurchasableItemById(string id)
    {
        string path = Path.Combine(Application.persistentDataPath, "store.txt");
        foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
        {
            string[] fields = line.Split('|');
            if (fields.Length == 4 && fields[0] == id)
            {
                return new PurchasableItem { localizedTitle = fields[1], localizedDescription = fields[2], localizedPriceString = fields[3] };
            }
        }
        return null;
    }
}

public class PurchasableItem
{
    public string localizedTitle;
    public string localizedDescription;
    public string localizedPriceString;
}
