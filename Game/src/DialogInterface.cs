using System;
using UnityEngine;

// The dialogs' base: a dialog is shown while its object is active.
public class DialogInterface : MonoBehaviour
{
    public virtual void Show()
    {
        Present(null);
    }

    public virtual void Hide()
    {
        Dismiss(null);
    }

    public void Present(Action callback)
    {
        gameObject.SetActive(true);
        if (callback != null)
        {
            callback();
        }
    }

    public void Dismiss(Action callback)
    {
        gameObject.SetActive(false);
        if (callback != null)
        {
            callback();
        }
    }
}
