using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
/// <summary>
/// Persists across scene loads and owns the game state, saving, scene loading, the time-travel
/// steps and purchase handling. It is reached through
/// SingletonForScripts&lt;GameManager&gt;.Instance.
/// </summary>
public class GameManager : SingletonForScripts<GameManager>

{

    public enum GameMode
    {
        OFFLINE,
        ONLINE
    };

    public enum GameState
    {
        INTRO,
        MAINMENU,
        GamePlay,
    }

    public enum SoundState
    {
        HUMANKILLSOUND, //As of now player has only one human killing sound which can be changed like this in future
        BUTTONCLICKSOUND
    }

    bool gameLaunch = true;
    public delegate void StateHandler(GameState state);
    public event StateHandler OnStateChange;
    static GameObject[] arrPlayerBlips;
    private GameState previousGameState;
    private GameState currentGameState;
    private SoundState currentSoundState;
    public bool isCameraFree;
    public int DailyRewardGem;
    private int RateUsCount;
	public static GameMode currentMode;
	private float StartTime;
	private float delay;
	private float currentTime;
	private bool canIncrease;
	private float increaseBy;
	private float CurrentGameTime;
	private float UpdateGameTime;

    void Awake()
    {
        // Keeps this object alive through scene changes, so the LoadNextLevel coroutine and these
        // fields survive the switch between MainMenu and GamePlay.
        DontDestroyOnLoad(gameObject);
        previousGameState = GameState.INTRO;
        currentGameState = GameState.MAINMENU;
        // SetGameState copies the current state into previous, so after Awake both previous and
        // current are MAINMENU and the INTRO value is overwritten.
        SetGameState(currentGameState);
        // LevelManager.Start uses the same guard, so whichever runs first while the flag holds
        // performs the load.
        if(UserPrefs.FirstTimeGameRun)
        {
            UserPrefs.Load();
        
        }
    }

    public static void RemovePlayerBlips()
    {

        // Destroy takes effect at the end of the frame, so a find in the same frame still returns
        // these blips.
        arrPlayerBlips = GameObject.FindGameObjectsWithTag("PlayerBlip");
        foreach (var player in arrPlayerBlips)
        {
            Destroy(player);
        }
    }

    public void saveData()
    {
        // Pending reward gems are added once and then zeroed, so repeated saves never add them
        // twice. Zero or negative amounts are skipped.
        if (DailyRewardGem > 0)
        {
            UserPrefs.Gems += DailyRewardGem;
            DailyRewardGem = 0;
        }
        UserPrefs.Save();
    }
    
	public void LoadDataAfterUserPrefLoad()
	{
        foreach(GameObject DenAreaObj in GameObject.FindGameObjectsWithTag("DenArea"))
        {
            Debug.Log("gameobjrct from loadden" + DenAreaObj.name);
            // Every DenArea-tagged object must carry a DenScript, or GetComponent returns null and
            // the call throws.
            DenAreaObj.GetComponent<DenScript>().Call_At_Start();
        }
	}
    /// <summary>
    /// The methd is used to return thecurrent Game Mode
    /// </summary>
    /// <returns>cureent game mode</returns>
    public GameState GetCurrentGameState()
    {
        return currentGameState;
    }
    /// <summary>
    /// Returns the privious game mode
    /// </summary>
    /// <returns>previous game mode</returns>
    public GameState GetPreviousGameState()
    {
        return previousGameState;
    }
    /// <summary>
    /// return the current sound mode
    /// </summary>
    /// <returns>the current sound mode</returns>
    public SoundState GetSoundState()
    {
        return currentSoundState;
    }
    /// <summary>
    /// The methos is used to set the game state
    /// inside the game state it will call ChangeState() method which will 
    /// change the game state
    /// </summary>
    /// <param name="state">the game state to which it will change</param>
    public void SetGameState(GameState state)
    {
        // Previous is overwritten even when the new state equals the current one, so setting the
        // same state twice loses the earlier previous state.
        previousGameState = currentGameState;
        currentGameState = state;

        ChangeState(currentGameState);
    }
    /// <summary>
    /// TO set the Sound state
    /// </summary>
    /// <param name="state">the sound state that will set to</param>
    void SetSoundState(SoundState state)
    {
        currentSoundState = state;
    }

    // to change the actual game state according to above logic
    public void ChangeState(GameState state)
    {
        switch (state)
        {
            case GameState.INTRO:
                break;
            case GameState.MAINMENU:
                SingletonForScripts<SoundManager>.Instance.GetAllOtherSoundEffect();
                break;
            case GameState.GamePlay:
                SingletonForScripts<SoundManager>.Instance.GetAllOtherSoundEffect();
                break;
        }
    }

    public void ReStartLevel()
    {
        // Saves first so Controller data of the current scene is kept. Time scale is global and
        // persists across scenes, so a paused scale would carry into the reloaded level.
        SaveAllData();
        Time.timeScale = 1;
        LoadLevel(1);
    }

    public void SaveAllData()
    {
        // Partners are saved only when a Player exists. With no Player nothing is saved.
        if (GameObject.FindWithTag("Player") != null)
        {
            GameObject.FindWithTag("Player").GetComponent<Controller>().SaveData();
            foreach (GameObject partner in GameObject.FindGameObjectsWithTag("PlayerPartner"))
            {
                partner.GetComponent<Controller>().SaveData();
            }
        }
    }





    #region Player Health Shield And Attack Set Up According to there Current Level And XP
    //Function will be called from lvl manager on level up to setup up Current Player Status According to the level and XP 
    public void SetCurrentPlayerSetUp()
    {
        Controller player = GameObject.FindWithTag("Player").GetComponent<Controller>();
        // CurrentLevel has already been incremented by the level-up, so it is at least 1 here. For
        // example, level 3 reads entry 2. Health is added on top of the existing value, not reset.
        player.Health += (int)Constants.IncresePlayerHealthBy[UserPrefs.CurrentLevel - 1];
        player.setHealth(player.Health);
        player.GetComponent<PlayerStatsSystem>().PlayerStatsHandler.setHealth(player.getHealth(), player.Health);
    }
    #endregion

    #region Time Travel Code
    public void UpdateTime(float value)
    {
        GameObject.FindWithTag("UniStorm").GetComponent<UniStormMobileWeatherSystem_C>().startTime += value;
    }
	public void Start_TimeTravel()
	{   
		CurrentGameTime = GameObject.FindWithTag("UniStorm").GetComponent<UniStormMobileWeatherSystem_C>().realStartTime;
        delay = 0.09f;
        StartTime = Time.time;
        canIncrease = true;
        // For example, a realStartTime of 20 gives 24 - 20 + 4 = 8, so stepping stops once
        // increaseBy exceeds 8.
        UpdateGameTime = 24f - CurrentGameTime + 4f;
	}

	public void Update_IncreaseTime()
	{
		// This runs every frame from LevelManager.Update. The step below still runs in the frame
		// that clears the flag.
		if (canIncrease)
		{
			if(increaseBy > UpdateGameTime)
			{   
				canIncrease = false;
				increaseBy = 0;
			}

			currentTime = Time.time - StartTime;
		    UpdateTime(TimeRecord());
		}
	}

	public float TimeRecord()
	{
		    // At most one step per frame. At 30 fps a frame takes about 0.033 s, so currentTime
		    // passes 0.09 on the third frame, giving roughly one 0.01 step every 0.1 s.
		    if (currentTime > delay)
		    {
			    currentTime = 0;
			    // The clock restarts at now, so time beyond the delay is not carried into the next
			    // step.
			    StartTime = Time.time;
			    increaseBy++;
			    return 0.01f;
		    }
		    return 0;    
	}
#endregion


    public void ResetGamePlay()
    {
        SingletonForScripts<UIReferenceManager>.Instance.HideHud();
        // Invoke runs on scaled time, so with Time.timeScale at 0 the restart does not fire. The
        // string must match the method name.
        Invoke("ReStartLevel", 5);
    }

    public void SpecialAttackButtons()
    {
        if (UserPrefs.ElectricAttack > 0)
        {
            SingletonForScripts<UIReferenceManager>.Instance.UnLockButton("ElectricAttack");
        }
        else
        {
            SingletonForScripts<UIReferenceManager>.Instance.LockButton("ElectricAttack");
        }
        if (UserPrefs.PowerAttack > 0)
        {
            SingletonForScripts<UIReferenceManager>.Instance.UnLockButton("PowerAttack");
        }
        else
        {
            SingletonForScripts<UIReferenceManager>.Instance.LockButton("PowerAttack");
        }
    }

    #region Level Loading 
    /// <summary>
    /// THis Function is called by the Home-Buttons to either load 
    /// 0 - MainMenu
    /// 1- GamePlay 
    /// </summary>
    /// <param name="level">Level which we want to load</param>

    public void OnHomeButtonPress(int level)
    {
        //Instantiate Loading UI
        Instantiate(Resources.Load("UI/Loading"));
        // This always spawns a loading UI, unlike LoadLevel, which first checks for one tagged
        // LoadingUi.
        StartCoroutine(LoadNextLevel(level));
    }
    //To load level
    public void LoadLevel(int level)
    {
        SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:Loading");
        if (!GameObject.FindWithTag("LoadingUi"))
        {
            Instantiate(Resources.Load("UI/Loading"));
        }
        StartCoroutine(LoadNextLevel(level));
    }

    /// <summary>
    /// All work runs before the single yield. The async load is not awaited. Level 0 loads
    /// MainMenu, 1 loads GamePlay, 2 loads GamePlayOffline, and any other value does nothing.
    /// </summary>
    IEnumerator LoadNextLevel(int level)
    {
        switch (level)
        {
            case 0:
                Time.timeScale = 1;
                // Both saves run before the load starts, while the current scene's Player objects
                // still exist.
                SaveAllData();
                saveData();
                SingletonForScripts<SoundManager>.Instance.PlayMenuBGSound();
                SingletonForScripts<GameManager>.Instance.SetGameState(GameManager.GameState.MAINMENU);
                Application.LoadLevelAsync("MainMenu");
                break;
            case 1:
                // An interstitial is shown only on the GamePlay path, which includes every
                // ReStartLevel.
                SingletonForScripts<AdsManager>.Instance.ShowInterstitial();
                Time.timeScale = 1;
                SingletonForScripts<SoundManager>.Instance.PlayMenuBGSound();
                Application.LoadLevelAsync("GamePlay");
                break;
            case 2:
                Time.timeScale = 1;
                SingletonForScripts<SoundManager>.Instance.PlayMenuBGSound();
                Application.LoadLevelAsync("GamePlayOffline");
                break;
            default:
                break;
        }
        yield return null;
    }

    #endregion

    #region IAP Related Calls
    /// <summary>
    /// This function Will be called by GameAnalytics IAP Event 
    /// </summary>
    /// <param name="package"> Package Id Produce by IAB Function </param>
    /// <param name="result"> result True means Product Purchase Sucessfully</param>
    /// <param name="purchaseData"> PurchaseData is the metaData returned From Google iab </param>
    /// <param name="signature">Signature is Google Id For European Purchase Verification</param>
    public void PurchaseCompleted(string package, bool result, string purchaseData, string signature)
    {
        int Gems = 0;
        // A failed result grants nothing, logs nothing and shows no popup.
        if (result == true)
        {
            // An unknown package id is logged with a price of 0.
            SingletonForScripts<GAManager>.Instance.LogBusinessEvent(GetPackagePrice(package), "Gems", package, purchaseData, signature);
            SingletonForScripts<GAManager>.Instance.LogDesignEvent("Store:IAP:Success");
            // Consuming the purchase lets the same package be bought again.
            GoogleIAB.consumeProduct(package);
            // Each known id adds its gem count to UserPrefs and to the popup total. Any other id
            // adds nothing, yet still saves and shows a popup with 0.
            if (package == "com.ralvilia.scarywolfonline.15gems")
            {
                //gems added
                UserPrefs.Gems += 15;
                Gems = 15;
            }
            else if (package == "com.ralvilia.scarywolfonline.35gems")
            {
                UserPrefs.Gems += 35;
                Gems = 35;
            }
            else if (package == "com.ralvilia.scarywolfonline.80gems")
            {
                UserPrefs.Gems += 80;
                Gems = 80;
            }
            else if (package == "com.ralvilia.scarywolfonline.110gems")
            {
                UserPrefs.Gems += 110;
                Gems = 110;
            }
            UserPrefs.Save();
            GameObject gameObj = (GameObject)Instantiate(Resources.Load("UI/InappPurchase Successfully"));
            gameObj.GetComponent<PopUp>().InappPurchaseText(Gems);
        }
     
    }

    private int GetPackagePrice(string package)
    {
        // Returns the listed value for each known package id and 0 for any other id.
        int temp = 0;
        if (package == "com.ralvilia.scarywolfonline.15gems")
        {
            temp = 99;
           }
        else if (package == "com.ralvilia.scarywolfonline.35gems")
        {
            temp = 199;

        }
        else if (package == "com.ralvilia.scarywolfonline.80gems")
        {
            temp = 399;

        }
        else if (package == "com.ralvilia.scarywolfonline.110gems")
        {
            temp = 499;

        }
        return temp;
    }
    #endregion

}
