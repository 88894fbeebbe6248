/*
 * Shows a chip award and deposits it into the slot's credits when dismissed, then clears showing
 * so another award can start.
 */
using UnityEngine;

public class AwardDialog : DialogInterface {
    public TextContainer message;
    public bool showing;
    private int amount = 0;

    public int Amount {
        get { return amount; }
        set { amount = value; }
    }

    public override void Show() {
        // Amount must be set before Show, since the text is built from it here.
        message.SetText("Awarded " + amount.ToString("N0") + " chips!");
        base.Show();
    }

    public override void Hide() {
        Dismiss(delegate() {
            Slot.Instance.refs.credits.depositCredits(amount);
            showing = false;
        });
    }
}
