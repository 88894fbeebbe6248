using UnityEngine;

// Holds the text that its dialog shows.
public class TextContainer : MonoBehaviour
{
    public string text;

    public void SetText(string text)
    {
        this.text = text;
    }
}
