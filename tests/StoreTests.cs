/*
 * Runs store tests for a returning player with two products listed in the store file. Each test
 * sets which SKUs the store lists and whether billing reports payment, then checks the buttons or
 * the balance.
 */
using Xunit;

public class StoreTests : Session
{
    public StoreTests()
    {
        Write("PlayerPrefs.txt", "NewPlayer=0");
        Write("store.txt",
            "com.valdefen.bigbarnslots.20k|20,000 Chips (Game)|A pile of chips|$0.99",
            "com.valdefen.bigbarnslots.55k|55,000 Chips (Game)|A bag of chips|$1.99");
    }

    [Fact]
    public void TheStoreShowsEachListedSkuAndLogsBadOnes()
    {
        // The 3m SKU has no store entry, so it is logged as invalid; the 55k product fills button
        // 0.
        Write("gameboost_cache.txt", "config sc-skus {\"gp_skus\":[\"com.valdefen.bigbarnslots.3m\",\"com.valdefen.bigbarnslots.55k\"]}");
        Start();

        string store = Play("store");
        Assert.Contains("PurchaseButton0: 55,000 Chips  | A bag of chips | $1.99", store);
        Assert.Contains("PurchaseButton: SKU: com.valdefen.bigbarnslots.3m is invalid", store);
        Assert.Contains("PurchaseButton: Index: 2 is invalid", store);
    }

    [Fact]
    public void BuyingCreditsTheChipsOnlyWhenPaid()
    {
        Start();
        Play("store");

        // An unpaid purchase leaves the starting 25,000 chips.
        Assert.Contains("was not paid", Play("buy 1"));
        Assert.Equal(25000, Slot.Instance.refs.credits.totalCredits());

        Billing.Paid = true;
        Assert.Contains("purchase complete", Play("buy 1"));
        // 25,000 + 55,000 = 80,000 once the purchase is paid.
        Assert.Equal(80000, Slot.Instance.refs.credits.totalCredits());
    }
}
