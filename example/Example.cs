// The start: a short console program that does the Unity engine's part. It builds the game's
// scene on stubs/UnityEngine, runs its frames, and takes a player's taps as typed commands.
// Usage: Example DATA_FOLDER (persistentDataPath: PlayerPrefs, the GameBoost cache, the store listing)
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ValdeFen.GameBoost;

/// <summary>
/// Builds the scene in its constructor, then Command acts on the dialogs and buttons it keeps and
/// Report prints what is on screen.
/// </summary>
public class Example
{
    public Game game;
    public MessageDialog messageDialog;
    public MessageDialog insufficientCreditsDialog;
    public AwardDialog awardDialog;
    public StoreDialog store;
    public PurchaseButton[] purchaseButtons = new PurchaseButton[6];
    public InGameMessageHelper inGameMessages;
    private List<TextContainer> texts = new List<TextContainer>();

    public static void Main(string[] args)
    {
        // The data folder must be set first: the constructor's Report already reads PlayerPrefs
        // from it.
        Application.persistentDataPath = args.Length > 0 ? args[0] : "data";
        Example example = new Example();
        string line;
        // Stops at end of input or when Command returns false, on quit.
        while ((line = Console.ReadLine()) != null && example.Command(line))
        {
        }
    }

    public Example()
    {
        GameObject scene = new GameObject("Scene");
        // The root stays inactive while it is built, so no Awake runs until scene.SetActive(true)
        // wakes every object at once with its fields wired.
        scene.SetActive(false);

        GameObject prefabs = Child(scene, "Prefabs");
        // Prefabs stays inactive, so Slot and UI never wake here and serve only as the originals
        // Game gets as SlotPrefab and UIPrefab.
        prefabs.SetActive(false);
        Slot slot = Add<Slot>(prefabs, "Slot");
        // Five bets, so spin takes 0 to 4; four of the eight multipliers are 0, so a spin wins
        // about half the time, e.g. 500 drawing 5 pays 2,500.
        slot.betsPerLine = new[] { 100, 500, 1000, 5000, 25000 }.Select(value => new Bet { value = value }).ToArray();
        slot.multipliers = new[] { 0, 0, 0, 0, 1, 2, 5, 10 };

        Add<AdManager>(scene, "AdManager");

        messageDialog = Add<MessageDialog>(scene, "MessageDialog");
        messageDialog.TitleContainer = Text(messageDialog);
        messageDialog.MessageContainer = Text(messageDialog);
        // Set inactive before the scene wakes, so this dialog wakes only when shown.
        messageDialog.gameObject.SetActive(false);

        // hides itself when it wakes, until a spin can't be paid
        insufficientCreditsDialog = Add<MessageDialog>(scene, "InsufficientCreditsDialog");
        insufficientCreditsDialog.gameObject.AddComponent<InsufficientCreditsDialog>();
        insufficientCreditsDialog.TitleContainer = Text(insufficientCreditsDialog);
        insufficientCreditsDialog.Title = "Not enough chips";

        awardDialog = Add<AwardDialog>(scene, "AwardDialog");
        awardDialog.message = Text(awardDialog);
        awardDialog.gameObject.SetActive(false);

        store = Add<StoreDialog>(scene, "Store");
        store.gameObject.SetActive(false);
        for (int i = 0; i < purchaseButtons.Length; i++)
        {
            PurchaseButton button = purchaseButtons[i] = Add<PurchaseButton>(store.gameObject, "PurchaseButton" + i);
            button.purchaseIndex = i;
            button.titleContainer = Text(button);
            button.descriptionContainer = Text(button);
            button.priceContainer = Text(button);
        }

        game = Add<Game>(scene, "Game");
        game.SlotPrefab = slot.gameObject;
        game.UIPrefab = Child(prefabs, "UI");
        game.awardDialog = awardDialog;
        game.messageDialog = messageDialog;

        inGameMessages = Add<InGameMessageHelper>(scene, "InGameMessageHelper");
        inGameMessages.ActionSelected += (action, data) => Console.WriteLine("ActionSelected: " + action + " " + data);
        inGameMessages.MessageClosed += () => Console.WriteLine("MessageClosed");

        scene.SetActive(true);
        // One frame runs each Start before the first Report.
        Frames(1);
        Report();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.parent = parent;
        return gameObject;
    }

    private static T Add<T>(GameObject parent, string name) where T : Component, new()
    {
        return Child(parent, name).AddComponent<T>();
    }

    private TextContainer Text(Component dialog)
    {
        TextContainer text = dialog.gameObject.AddComponent<TextContainer>();
        texts.Add(text);
        return text;
    }

    // does what a player's tap would, runs a second of frames and shows what is on screen; false on quit
    public bool Command(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // The insufficient-credits dialog comes first, so when both are shown, ok and cancel
        // answer it.
        MessageDialog shown = new[] { insufficientCreditsDialog, messageDialog }.FirstOrDefault(d => d.gameObject.activeInHierarchy);
        try
        {
            switch (words.Length > 0 ? words[0] : "")
            {
                // With no number spin bets index 0, 100 chips; an index past 4 throws and the
                // catch prints it.
                case "spin": Slot.Instance.Spin(words.Length > 1 ? int.Parse(words[1]) : 0); break;
                case "ok": if (shown != null) shown.Accept(); break;
                case "cancel": if (shown != null) shown.Reject(); break;
                case "collect": if (awardDialog.gameObject.activeInHierarchy) awardDialog.Hide(); break;
                case "store": store.Show(); break;
                case "buy": purchaseButtons[int.Parse(words[1])].gameObject.SendMessage("Buy"); break;
                case "event": inGameMessages.NotifyEventOccurred(words[1]); break;
                case "click":
                    // The click lasts one frame: Engine.Frame clears mouseButtonUp at its end, so
                    // only the first of the 60 frames below sees it.
                    Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                    Input.mouseButtonUp = true;
                    break;
                // Seconds become frames at 60 a second, e.g. wait 2.5 runs 150 frames before the
                // usual 60.
                case "wait": Frames((int)(float.Parse(words[1]) * 60)); break;
                // Unloading sends OnDisable to every enabled object not kept by DontDestroyOnLoad;
                // the closing Report is skipped.
                case "quit": Engine.Unload(); return false;
                default:
                    Console.WriteLine("commands: spin [bet 0-4], ok, cancel, collect, store, buy N, event NAME, click X Y, wait SECONDS, quit");
                    // Unknown commands run no frames and print no Report.
                    return true;
            }
        }
        catch (Exception e)
        {
            // A bad argument or a throwing command is printed, and the frames and Report still
            // follow.
            Console.WriteLine(e.Message);
        }
        Frames(60);
        Report();
        return true;
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    private void Report()
    {
        // Groups texts by object so a dialog's title and message share one line, joined by |, with
        // line breaks turned to spaces.
        foreach (IGrouping<GameObject, TextContainer> shown in texts.Where(t => t.gameObject.activeInHierarchy && t.text != null).GroupBy(t => t.gameObject))
        {
            Console.WriteLine("  " + shown.Key.name + ": " + string.Join(" | ", shown.Select(t => t.text.Replace("\n", " "))));
        }
        if (inGameMessages.IsShowingMessage())
        {
            Console.WriteLine("  In-game message on display");
        }
        // N0 groups thousands, e.g. 25000 prints as 25,000.
        Console.WriteLine("  Chips: " + Slot.Instance.refs.credits.totalCredits().ToString("N0"));
    }
}
