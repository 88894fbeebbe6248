/*
 * Links the slot's insufficient-credits event to its dialog's Show, then starts inactive.
 */
using UnityEngine;

public class InsufficientCreditsDialog : MonoBehaviour
{
	// Use this for initialization
	void Awake () {
        DialogInterface dialog = (DialogInterface)GetComponent(typeof(DialogInterface));
        // The slot event is static, so this subscription survives the deactivation below.
        Slot.OnSpinInsufficentCredits += dialog.Show;
        gameObject.SetActive(false);
	}
}
