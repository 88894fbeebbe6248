using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

// Entry point for game logic
public class Game : MonoBehaviour
{
    // app store we're using for marketplace transactions
    // Current options are: "gp" for google play
    public const string AppStoreKey = "gp";

    // valdefen ID for the game
    public const string WTID = "YOUR_WT_GAME_ID";

    public GameObject SlotPrefab;
    public GameObject UIPrefab;
    public AwardDialog awardDialog;
    public MessageDialog messageDialog;

    private static Game instance;

    public static Game Instance {
        get {
            return instance;
        }
    }

    private string _updateURL;
    public string UpdateURL
    {
        get { return _updateURL; }
    }
    private bool _updateAvailable = false;
    public bool UpdateAvailable
    {
        get { return _updateAvailable; }
    }
    private bool _updateForced = false;

    private List<string> availableSKUs = new List<string>();
    public List<string> AvailableSkus
    {
        get { return availableSKUs; }
    }

    private int spinsSinceLastInterstitial = 0;
    private int timeBetweenInterstitials = 600;
    private Dictionary<float, int> interstitialRewardTable = new Dictionary<float, int>();

    private int spinsBetweenInterstitials = 20;
    

    // called by GameBoost when we receive a secure config error
    private void SecureConfigError(bool fromNetwork, int resultCode)
    {
        Debug.Log("The SecureConfigError event occurred with the following data:");
        Debug.Log("fromNetwork: " + fromNetwork);

        // obtain the name of the error
        string resultCodeString = Enum.GetName(typeof(ValdeFen.GameBoost.GameBoostPlugin.ResultCode), resultCode)
            ?? "no corresponding GameBoostPlugin.ResultCode";
        Debug.Log("resultCode: " + resultCode + " (" + resultCodeString + ")");
    }

    private void GetUpdate(bool accepted) {
        // un-subscribe from the event
        this.messageDialog.OnAcceptEvent -= GetUpdate;

        // check the app store update URL and display an appropriate message
        if ( _updateForced || accepted)
        {
            // forced update or they opted in
            Application.OpenURL(_updateURL);
        }
        else if ( !accepted && !_updateForced ) {
            // we don't force the update, and they opted out
            _updateAvailable = false;
        }
    }

    // called by GameBoost when we receive a secure config
    private void SecureConfigsFound(bool fromNetwork, Dictionary<string, string> values)
    {
        // did we receive a version number?
        if (values.ContainsKey("sc-version"))
        {
            Dictionary<string, object> jsonDictionary;
            jsonDictionary = Json.Deserialize(values["sc-version"]) as Dictionary<string, object>;

            // parse out the version number being sent,
            // it should be at the path: "gp" in the payload
            Version currentBundleVersion = new Version(CurrentBundleVersion.version);
            Version availableBundleVersion = new Version((string)jsonDictionary[AppStoreKey]);
            _updateAvailable = currentBundleVersion.CompareTo(availableBundleVersion) < 0;

            // parse out the forced value,
            // it should be at the path: "gp_force" in the payload
            string force = (string)jsonDictionary["gp_force"];
            _updateForced = (Convert.ToInt32(force) == 0) ? false : true;

            // parse out the gp update url
            // it should be at the path: "gp_update_url" in the payload
            _updateURL = (string)jsonDictionary["gp_update_url"];
        }
        if ( values.ContainsKey("sc-skus")) {
            Dictionary<string, object> jsonDictionary;
            jsonDictionary = Json.Deserialize(values["sc-skus"]) as Dictionary<string, object>;

            if (jsonDictionary.ContainsKey("gp_skus"))
            {
                // clear the default values so we can use the ones in securedata
                this.availableSKUs.Clear();

                List<object> skus = jsonDictionary["gp_skus"] as List<object>;
                foreach (var sku in skus)
                {
                    // we want to walk the list backwards because we read the elements out backwards
                    // when we're drawing the popups, so lets the the popups drawn in the right order
                    this.availableSKUs.Insert(0, sku as string);
                }
            }
        }
        if ( values.ContainsKey("sc-interstitials"))
        {
            Dictionary<string, object> jsonDictionary;
            jsonDictionary = Json.Deserialize(values["sc-interstitials"]) as Dictionary<string, object>;

            // parse the time between interstitial ads
            timeBetweenInterstitials = Convert.ToInt32((string)jsonDictionary["timing_in_seconds"]);

            // parse the spins between showing ads
            spinsBetweenInterstitials = Convert.ToInt32((string)jsonDictionary["number_of_spins"]);

            // parse the interstitial credit reward table from Package server
            // this percentages are the chance the player has to get that reward each post-spin interstitial
            Dictionary<string, object> table = (Dictionary<string, object>)jsonDictionary["payouts"];

            float sum = 0.0f;
            this.interstitialRewardTable.Clear();
            foreach (KeyValuePair<string, object> entry in table) {
                float percentage = Convert.ToSingle((string)entry.Value);
                if (percentage == 0.0f) {
                    // a reward with no chance is never drawn, and would repeat the running sum's key
                    continue;
                }
                sum += percentage;
                int reward = Convert.ToInt32(entry.Key);
                Debug.Log("adding interstitial reward: " + reward + " with a chance of: " + percentage);
                this.interstitialRewardTable.Add(sum, reward);
            }
        }
        Debug.Log("The SecureConfigsFound event occurred with the following data:");

        // print each name-value pair to the debug console
        foreach (KeyValuePair<string, string> data in values)
        {
            Debug.Log("SecureConfig named " + data.Key + " with value " + data.Value);
        }
    }

#region MonoBehaviour methods
    void OnEnable()
    {
        Debug.Log("attaching Gameboost callbacks");

        // enable the GameBoost CallbackHandler events and attach our event handlers
        ValdeFen.GameBoost.GameBoostPlugin.Instance.CallbackHandler.SecureConfigErrorEvent += SecureConfigError;
        ValdeFen.GameBoost.GameBoostPlugin.Instance.CallbackHandler.SecureConfigsFoundEvent += SecureConfigsFound;

        // begin the GameBoost session
        string dataPath = Application.persistentDataPath;
        string gameID = Game.WTID;
        string requestingProductID = String.Empty;

        Debug.Log("startingGameboost session");
        ValdeFen.GameBoost.GameBoostPlugin.Instance.BeginSession(
            dataPath,         // The game session's data path
            gameID,                       // ValdeFen assigned Game ID
            requestingProductID           // Requesting product ID, can be null
        );

        // register for post-spin events to show an interstitial
        Slot.OnSpinDoneNoWins += ShowPostSpinInterstitial;
        Slot.OnCompletedCreditCountOff += ShowPostSpinInterstitial;
    }

    private void ShowPostSpinInterstitial(int i)
    {
        ShowPostSpinInterstitial();
    }

    private void ShowPostSpinInterstitial()
    {
        spinsSinceLastInterstitial++;
        
        // if we have ads enabled
        // and we have reached the threshold of spins since last interstitial
        // and we have reached the threshold of seconds since last interstitial
        if ( AdManager.Instance.BannerAdsEnabled
             && spinsSinceLastInterstitial >= spinsBetweenInterstitials
             && AdManager.Instance.SecondsSinceLastInterstitial >= timeBetweenInterstitials)
        {
            spinsSinceLastInterstitial = 0;
            AdManager.Instance.ShowInterstitial();
            Debug.Log("Showing post spin interstitial");
        }
    }

    /*
     * Check to see if the player has run out of credits,
     * If so, give them an opportunity for free chips with an ad.
     */
    public void BustOutCheck()
    {
        // if they have less credits now than the lowest bet amount, they have 'busted' out.
        if (Slot.Instance.refs.credits.totalCredits() < Slot.Instance.betsPerLine[0].value && !awardDialog.showing)
        {
            AdManager.Instance.ShowInterstitial();
            awardDialog.Amount = GetInterstitialReward();
            awardDialog.showing = true;
            awardDialog.Invoke("Show", 1);
        }
    }

    public void onPurchaseComplete(Billing.Item item)
    {
        int chipAmount = 0;
        switch (item.id)
        {
            case "com.valdefen.bigbarnslots.3m":
                chipAmount = 3000000;
                break;
            case "com.valdefen.bigbarnslots.3msale":
                chipAmount = 3000000;
                break;
            case "com.valdefen.bigbarnslots.1m":
                chipAmount =1000000;
                break;
            case "com.valdefen.bigbarnslots.300ksale":
                chipAmount = 300000;
                break;
            case "com.valdefen.bigbarnslots.300k":
                chipAmount = 300000;
                break;
            case "com.valdefen.bigbarnslots.120k":
                chipAmount = 120000;
                break;
            case "com.valdefen.bigbarnslots.120ksale":
                chipAmount = 120000;
                break;
            case "com.valdefen.bigbarnslots.55k":
                chipAmount = 55000;
                break;
            case "com.valdefen.bigbarnslots.20k":
                chipAmount = 20000;
                break;
        }

        Slot.Instance.refs.credits.depositCredits(chipAmount);
    }

    public int GetInterstitialReward()
    {
        float randomValue = UnityEngine.Random.value;
        foreach (KeyValuePair<float, int> pair in interstitialRewardTable)
        {
            if ( randomValue <= pair.Key)
            {
                return pair.Value;
            }
        }
        // this shouldn't happen
        Debug.LogError("GetInterstitialReward failed to get reward from table");
        return 10000;
    }

    void OnDisable()
    {
        ValdeFen.GameBoost.GameBoostPlugin.Instance.EndSession();

        // detach our event handlers
        ValdeFen.GameBoost.GameBoostPlugin.Instance.CallbackHandler.SecureConfigsFoundEvent -= SecureConfigsFound;
        ValdeFen.GameBoost.GameBoostPlugin.Instance.CallbackHandler.SecureConfigErrorEvent -= SecureConfigError;

        // unregister for spin end events
        Slot.OnSpinDoneNoWins -= ShowPostSpinInterstitial;
        Slot.OnCompletedCreditCountOff -= ShowPostSpinInterstitial;
    }

    void Awake()
    {
        instance = this;
        
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        Instantiate(SlotPrefab);
        Instantiate(UIPrefab);

        if (availableSKUs.Count == 0)
        {
            // default list of available skus
            // it will be replaced with an optimal list depending on onSecureConfigFound
            availableSKUs = new List<string>()
            {
                "com.valdefen.bigbarnslots.20k",
                "com.valdefen.bigbarnslots.55k",
                "com.valdefen.bigbarnslots.120k",
                "com.valdefen.bigbarnslots.300k",
                "com.valdefen.bigbarnslots.1m",
                "com.valdefen.bigbarnslots.3m"
            };
        }
    }

    void Start()
    {
        AdManager.Instance.ShowBannerAds();

        // show welcome message
        int isNewPlayer = PlayerPrefs.GetInt("NewPlayer", 1);
        if ( isNewPlayer ==1 )
        {
            PlayerPrefs.SetInt("NewPlayer", 0);
            PlayerPrefs.Save();
            this.messageDialog.Title = "Welcome!";
            this.messageDialog.Message = "Hey there high roller!\n" +
                "Here's 25,000 chips to get you started. Good luck!";
            this.messageDialog.Show();
            Debug.Log("Awarding new player credits");
        }
    }

    void Update()
    {
        // check to see if a new app version is available
        if (UpdateAvailable && !messageDialog.gameObject.activeInHierarchy)
        {
            Debug.Log("APP UPDATE IS AVAILABLE!");
            this.messageDialog.Title = "Update Available";
            this.messageDialog.Message = "A new update is now available";

            // register for the completion event to take action on it
            this.messageDialog.OnAcceptEvent += GetUpdate;
            this.messageDialog.Show();
        }
    }
#endregion
}
