/*
 * Feeds Main a typed session of ok, spin, store and quit, then checks the printed welcome, the
 * invalid first SKU, no session error and the final chip count.
 */
using System;
using System.IO;
using Xunit;

public class ExampleTests : Session
{
    [Fact]
    public void OnePlayerSessionFromTheCommandLine()
    {
        Console.SetIn(new StringReader("ok\nspin\nstore\nquit\n"));
        Example.Main(new[] { data });

        string session = output.ToString();
        Assert.Contains("MessageDialog: Welcome!", session);
        Assert.Contains("PurchaseButton: SKU: com.valdefen.bigbarnslots.20k is invalid", session);
        Assert.DoesNotContain("Not begun", session);
        Assert.Contains("Chips: " + Slot.Instance.refs.credits.totalCredits().ToString("N0"), session);
    }
}
