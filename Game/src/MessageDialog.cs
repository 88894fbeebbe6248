/*
 * A dialog with a settable title and message that reports the player's choice through events.
 * Setting Title or Message stores the text and pushes it to its container when one is assigned.
 * Accept and Hide, which Reject calls, both pass Dismiss a callback that raises OnDismissEvent and
 * then OnAcceptEvent. Only Accept passes true. Show passes Present a callback that raises
 * OnShowEvent.
 */
using UnityEngine;

public class MessageDialog : DialogInterface
{
    public TextContainer TitleContainer;
    public TextContainer MessageContainer;

    private string _message = null;
    public string Message {
        get { return _message;  }
        set { 
            _message = value;
            if ( this.MessageContainer != null)
            {
                this.MessageContainer.SetText(_message);
            }
        }
    }

    private string _title = null;
    public string Title {
        get { return _title;  }
        set { 
            _title = value; 
            if(this.TitleContainer != null)
            {
                this.TitleContainer.SetText(_title);
            }
            
        }
    }

    public delegate void DialogEvent();
    public event DialogEvent OnDismissEvent;
    public delegate void DialogAcceptEvent(bool Accepted);
    /// <summary>
    /// Game subscribes here for update prompts and unsubscribes inside its handler, so each prompt
    /// takes one answer.
    /// </summary>
    public event DialogAcceptEvent OnAcceptEvent;

    public event DialogEvent OnShowEvent;

    public override void Hide ()
    {
        Dismiss (delegate {
            if (OnDismissEvent != null)
            {
                OnDismissEvent();
            }
            if (OnAcceptEvent != null)
            {
                // Hiding reports false, so Game's update handler treats closing the dialog as
                // declining.
                OnAcceptEvent(false);
            }
        });
    }    

    public void Reject()
    {
        Hide ();
    }

    public void Accept()
    {
        Dismiss(delegate {
            if (OnDismissEvent != null)
            {
                OnDismissEvent();
            }
            if (OnAcceptEvent != null)
            {
                OnAcceptEvent(true);
            }
        });
    }    

    public override void Show ()
    {
        Present(delegate {
            if (OnShowEvent != null)
            {
                OnShowEvent();
            }
        });
    }
}
