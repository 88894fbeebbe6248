/*
 * Tests in-game messages: each test writes config lines that tie images to an event, creates empty
 * image files, starts the game, fires the event and then clicks or touches the message. The logged
 * ActionSelected and MessageClosed lines, together with IsShowingMessage, show which image was
 * chosen and whether the message closed.
 */
using UnityEngine;
using Xunit;

public class InGameMessageTests : Session
{
    /// <summary>
    /// Each argument becomes one config cache line; missing.png is not among the files created
    /// here.
    /// </summary>
    private void Message(params string[] images)
    {
        Write("PlayerPrefs.txt", "NewPlayer=0");
        Write("gameboost_cache.txt", images);
        foreach (string image in new[] { "small.png", "mid.png", "big.png", "wide.png" })
        {
            Write(image);
        }
        Start();
    }

    [Fact]
    public void AClickOnTheLargestFittingImageSelectsItsActionAndCloses()
    {
        // Three images for the same event; only the 640x480 one carries the store action that the
        // test expects.
        Message("image promo small.png 320 240 80000000 open small",
            "image promo mid.png 640 480 80000000 open_store {\"sku\":\"com.valdefen.bigbarnslots.55k\"}",
            "image promo big.png 1600 900 80000000 open big");

        Assert.Contains("In-game message on display", Play("event promo"));
        // Waiting a second after the click lets the message finish closing.
        string closing = Play("click 100 300") + Play("wait 1");
        Assert.Contains("ActionSelected: open_store {\"sku\":\"com.valdefen.bigbarnslots.55k\"}", closing);
        Assert.Contains("MessageClosed", closing);
        Assert.False(example.inGameMessages.IsShowingMessage());
    }

    [Fact]
    public void WhenNoImageFitsTheLargestScaledOneIsShown()
    {
        // Neither image fits, so the test expects the larger 1600x900 one, scaled, under the
        // click.
        Message("image promo wide.png 2000 1000 0 open wide", "image promo big.png 1600 900 0 open big");
        Play("event promo");

        Assert.Contains("ActionSelected: open big", Play("click 400 510"));
    }

    [Fact]
    public void ATouchClicksAsItEndsAndIsFlippedToGuiRowsLikeTheMouse()
    {
        Message("image promo small.png 320 241 0 open small");
        Play("event promo");

        // A stationary touch selects nothing; only the same touch in its Ended phase does.
        Input.touches = new[] { new Touch { position = new Vector2(400, 420), phase = TouchPhase.Stationary } };
        Assert.DoesNotContain("ActionSelected", Play("wait 0"));
        Input.touches = new[] { new Touch { position = new Vector2(400, 420), phase = TouchPhase.Ended } };
        Assert.Contains("ActionSelected: open small", Play("wait 0"));
    }

    [Fact]
    public void AnEventWithoutAMessageOrWithAMissingImageClosesAndTheNextOneShows()
    {
        Message("image promo missing.png 320 240 0 open missing");

        // An event with no configured images only logs the error and shows nothing.
        string none = Play("event other");
        Assert.Contains("Expected non-empty array of images", none);
        Assert.False(example.inGameMessages.IsShowingMessage());
        // A missing image file makes the load fail and the message close at once.
        string missing = Play("event promo");
        Assert.Contains("UnityEngine.WWW reported error", missing);
        Assert.Contains("MessageClosed", missing);
        Assert.False(example.inGameMessages.IsShowingMessage());

        // once the image is there, the next event shows the message
        Write("missing.png");
        Play("event promo");
        Assert.True(example.inGameMessages.IsShowingMessage());
    }
}
