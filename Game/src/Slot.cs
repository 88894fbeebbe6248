using System;
using UnityEngine;

// The slot machine on SlotPrefab: a spin takes one of betsPerLine from the credits and pays the
// bet times a multiplier drawn from multipliers (0: no win).
public class Slot : MonoBehaviour
{
    public static Slot Instance;

    public static event Action OnSpinDoneNoWins;
    public static event Action<int> OnCompletedCreditCountOff;
    public static event Action OnSpinInsufficentCredits;

    public SlotRefs refs = new SlotRefs();
    public Bet[] betsPerLine;
    public int[] multipliers;

    void Awake()
    {
        Instance = this;
    }

    // called by the spin button
    public void Spin(int betIndex)
    {
        int bet = betsPerLine[betIndex].value;
        if (refs.credits.totalCredits() < bet)
        {
            if (OnSpinInsufficentCredits != null)
            {
                OnSpinInsufficentCredits();
            }
            return;
        }
        refs.credits.depositCredits(-bet);

        int win = bet * multipliers[(int)(UnityEngine.Random.value * multipliers.Length) % multipliers.Length];
        if (win == 0)
        {
            if (OnSpinDoneNoWins != null)
            {
                OnSpinDoneNoWins();
            }
        }
        else
        {
            refs.credits.depositCredits(win);
            if (OnCompletedCreditCountOff != null)
            {
                OnCompletedCreditCountOff(win);
            }
        }
        Game.Instance.BustOutCheck();
    }
}

[Serializable]
public class Bet
{
    public int value;
}

[Serializable]
public class SlotRefs
{
    public Credits credits = new Credits();
}

// The player's chips, kept in PlayerPrefs; a new player starts with 25,000.
public class Credits
{
    public int totalCredits()
    {
        return PlayerPrefs.GetInt("Credits", 25000);
    }

    public void depositCredits(int amount)
    {
        PlayerPrefs.SetInt("Credits", totalCredits() + amount);
        PlayerPrefs.Save();
    }
}
