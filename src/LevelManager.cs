using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// Per-scene manager for the XP bar and level-ups, tutorials, the night-vision button, the den
/// camera and the eating sequence.
/// </summary>
public class LevelManager : MonoBehaviour {
    #region Variables 
    public Text XpText; //Variable to Show Current Player Xp and Max xp
    public Image XpFill; //Image Fill to show xpbar
    private float CurrentLevelXP; //Current Player level Xp
    private float MaxLevelXP; // Max xp required to reach the next level
    public GameObject Lioness; //Lioness Prefab which will be Instantiated when Player Reach Lvl 6
    public GameObject Cub; //Cub will be instantiated on lvl 2
    public UniStormMobileWeatherSystem_C UniStrom; //Alpha Access to Access time;
    public GameObject DenStats; //Den General Info which will be shown once user taoo on den
    public GameObject closeBtn; // Btn to close den view
    public GameObject menuHud; //just Indicator That Display Player is watching is watching DenView or Not
    public GameObject popup;
    public Text popupText; 

    public Sprite male;
    public Sprite female;

    private bool ActiveNightVision;

	public GameObject QuestTutorial;
	public GameObject MenuTutorial;
	private float startTime = 0f;
	private float elapsedTime = 0f;
	private bool isFirstTime = true;
	#endregion

	void Start () 
	{
		if (UserPrefs.FirstTimeGameRun) 
		{
			UserPrefs.Load();
		}
		// This runs after the load above because it reads CurrentLevel and CurrentLevelXP from
		// UserPrefs.
		Start_Xp();
        if (UserPrefs.IsTutorialFinished)
        {
            SingletonForScripts<AdsManager>.Instance.RequestForAd();
        }
        // Update reads UniStrom.Hour every frame, so an object tagged UniStorm must exist in the
        // scene.
        UniStrom = GameObject.FindWithTag("UniStorm").GetComponent<UniStormMobileWeatherSystem_C>();
        if (!UserPrefs.QuestTutorial && UserPrefs.IsTutorialFinished)
        {
            QuestTutorial.SetActive(true);
        }
	    // This comes after the tutorial check, so online mode hides the quest tutorial even when
	    // it was just enabled.
	    if (GameManager.currentMode == GameManager.GameMode.ONLINE)
	    {
	        SingletonForScripts<UIReferenceManager>.Instance.HideHud();
	        QuestTutorial.SetActive(false);
	    }
	}

	public void InvokeMenuTutorial()
	{
		// The conditions are checked when the call fires 10 scaled seconds later, not when it is
		// requested.
		Invoke ("ShowMenuTutorial",10f);
	}

	private void ShowMenuTutorial()
	{
		if (!UserPrefs.isMenuTutorialFinished && UserPrefs.IsTutorialFinished && GameManager.currentMode == GameManager.GameMode.OFFLINE) {

			MenuTutorial.SetActive (true);
		}

	}

	/// <summary>
	/// Update is called once per frame
	/// In Update We Advance the Time, Check whether User is Pressing back Exit Btn (then We Show
	/// Quit PopUp) and Show or Hide the Night Vision Button
	/// </summary>

	void Update () {

		SingletonForScripts<GameManager>.Instance.Update_IncreaseTime();

        checkifGameQuit();
        // Night covers hours above 18 up to 24, and 0 up to below 7. Outside night the effect is
        // also switched off every frame.
        if ((UniStrom.Hour > 18 && UniStrom.Hour <= 24) || (UniStrom.Hour >= 0 && UniStrom.Hour < 7))
        {
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("NightVision");
        }
        else
        {
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("NightVision");
            SingletonForScripts<EffectReferance>.Instance.SwitchOffNightVision();
        }
	}
    #region Player Xp and Level   
    //This function is only a helper methos to set the fill amount of the xp bar
    private void SetSystem()
    {
        // For example, 150 of 300 XP gives a fill of 0.5.
        XpFill.fillAmount = CurrentLevelXP / MaxLevelXP;
        XpText.text = "XP : " + CurrentLevelXP + "/" + MaxLevelXP;
    }
    /// <summary>
    /// to set the Current Xp level and max xp 
    /// </summary>
    /// <param name="_CurrentValue">Value Which is going to be set to current level Xp</param>
    /// <param name="_MaxValue">Max Xp Required to achive the next level.</param>
    public void setXp(float _CurrentValue, float _MaxValue)
    {
        CurrentLevelXP = _CurrentValue;
        MaxLevelXP = _MaxValue;
        //Call Helper Function
        SetSystem(); 
        // XP is persisted on every call, including the call from Start_Xp.
        UserPrefs.saveXp();
    }
    //This Fucntion is Called inside start to Setup inital Value Of Xp and MaxXp
    public void Start_Xp()
    {
        // CurrentLevel is zero-based and indexes the XP table directly, so it must stay below the
        // table length.
        MaxLevelXP = Constants.XpRequiredToCompleteLevel[UserPrefs.CurrentLevel];
        setXp(UserPrefs.CurrentLevelXP, MaxLevelXP);
        CurrentLevelXP = UserPrefs.CurrentLevelXP;
    }
    /// <summary>
    /// This methos is called by game components to Increase inxp (level related);
    /// </summary>
    /// <param name="Value">Value to be Increase.</param>
    public void IncreaseInXp(float Value)
    {
        // XP counts only after the tutorial or when online. At or past the threshold on the final
        // level, further gains are dropped.
        if (CurrentLevelXP < MaxLevelXP)
        {
            if (UserPrefs.IsTutorialFinished || GameManager.currentMode == GameManager.GameMode.ONLINE)
            {
                CurrentLevelXP += Value;
                UserPrefs.CurrentLevelXP = CurrentLevelXP;
            }

        }
        if (UserPrefs.IsTutorialFinished || GameManager.currentMode == GameManager.GameMode.ONLINE)
        {
            // The last entry of the level tables is the final level: its threshold levels up no more.
            if (CurrentLevelXP >= MaxLevelXP && UserPrefs.CurrentLevel < Constants.XpRequiredToCompleteLevel.Length - 1)
            {
                if (UserPrefs.IsTutorialFinished || GameManager.currentMode == GameManager.GameMode.ONLINE)
                {
                    UserPrefs.CurrentLevel += 1;
                }
                // The gems stay in memory until the Save below.
                UserPrefs.Gems += 2;

                if (GameManager.currentMode == GameManager.GameMode.OFFLINE)
                {
                    StartCoroutine(ShowLevelUpPopUp());
                }
                Instantiate(Resources.Load("Effects/LevelUpEffect"), GameObject.FindWithTag("Player").transform.position, Quaternion.identity);
                // This indexes the health table with CurrentLevel - 1, which is valid now that the
                // level has been incremented.
                SingletonForScripts<GameManager>.Instance.SetCurrentPlayerSetUp();
                SingletonForScripts<SoundManager>.Instance.playGameEffectSound("LevelUp");
                if (UserPrefs.IsTutorialFinished || GameManager.currentMode == GameManager.GameMode.ONLINE)
                {
                    // The label shows the level one-based, so CurrentLevel 0 reads "Lvl 1".
                    GameObject.Find("Level").GetComponentInChildren<Text>().text = "Lvl " + (UserPrefs.CurrentLevel + 1);
                }
                if (!UserPrefs.hasRated && GameManager.currentMode == GameManager.GameMode.OFFLINE)
                {
                    StartCoroutine(ShowRateUspopup());
                }
                // ActiveCubAsPartner clears hasCub and sets isGrownCubUp, so the cub grows up only
                // once.
                if (UserPrefs.CurrentLevel >= 6 && UserPrefs.hasCub && !UserPrefs.isGrownCubUp)
                {
                    ActiveCubAsPartner();
                }

                // XP is not reset on a level-up. It reloads the new threshold with the same total,
                // so table values act as cumulative totals. With a table of [100, 300], gaining
                // 250 at level 0 reaches level 1, and 250 < 300 stops there.
                Start_Xp();
                UserPrefs.Save();
                // A gain that passes another threshold levels up again for it.
                if (CurrentLevelXP >= MaxLevelXP)
                    IncreaseInXp(0);


            }
            else
            {
                // A gain without a level-up shows a floating "Xp +Value" label at a random
                // horizontal offset, removed after 1 s.
                GameObject obj = (GameObject)Instantiate(Resources.Load("UIPrefabs/GetPoints"), new Vector3(0,0,0), Quaternion.identity);
                //This code is only to Make the text Visible Random Portion
                obj.GetComponentInChildren<Text>().rectTransform.localPosition = new Vector3(Random.Range(-150, 150), 0, 0);
                obj.GetComponentInChildren<Text>().text = "Xp +" + Value;
                Destroy(obj, 1);
            }
        }
        //Call Helper Fucntion
        setXp(CurrentLevelXP, MaxLevelXP);
    }

    IEnumerator ShowLevelUpPopUp()
    {
        // Polls each second until no PopUp-tagged object remains, so the level-up popup never
        // stacks on another popup.
        while (GameObject.FindWithTag("PopUp") != null)
        {
            yield return new WaitForSeconds(1);
        }
        
            SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:LevelUp"+UserPrefs.CurrentLevel);
            Instantiate(Resources.Load("UI/LevelUp"), new Vector3(0, 0, 0), Quaternion.identity);
        
    }

	IEnumerator ShowRateUspopup()
	{
		// The first request shows after 2 s. Later requests show only if more than 20 s have
		// passed since the last one was shown, otherwise nothing happens. isFirstTime resets with
		// each new LevelManager.
		if(isFirstTime)
		{
			yield return new WaitForSeconds(2);
			while (GameObject.FindWithTag("PopUp") != null)
			{
				yield return new WaitForSeconds(1);
			}
			Instantiate(Resources.Load("UI/Enjoying"));
			startTime = Time.time;
			isFirstTime = false;
		}

		else if(Time.time - startTime > 20f)
		{
			yield return new WaitForSeconds(2);
			while (GameObject.FindWithTag("PopUp") != null)
			{
				yield return new WaitForSeconds(1);
			}
			Instantiate(Resources.Load("UI/Enjoying"));
			startTime = Time.time;
		}

	}

    public void GivePoints()
    {
        // Goes through IncreaseInXp, so the same tutorial and online gating applies.
        IncreaseInXp(1000);
    }
    /// <summary>
    /// Method Instantiate Playes Partner and Adds it in to the Partner Change
    /// </summary>
    public void ActiveLioness()
    {
        Instantiate(Resources.Load("WolfPrefabsRagdoll/WolfFemalePartner"), GameObject.FindWithTag("Player").transform.position + new Vector3(15, 0, -15), Quaternion.identity);
    }
    /// <summary>
    /// Method Instantiate Player's Partner From the Cub And Add it in to the Partner Change
    /// </summary>
    public void ActiveCubAsPartner()
    {
        // The flags flip first so the level-up check never calls this again.
        UserPrefs.hasCub = false;
        UserPrefs.isGrownCubUp = true;
        GameObject Wolf = (GameObject)Instantiate(Resources.Load("WolfPrefabsRagdoll/WolfMalePartner"), GameObject.FindWithTag("Player").transform.position + new Vector3(15, 0, -15), Quaternion.identity);
        // Integer Random.Range excludes its maximum, so the index spans the whole name array.
        Wolf.GetComponent<Controller>().Name = Constants.Lion_Names[Random.Range(0,Constants.Lion_Names.Length)];
        Wolf.gameObject.name = Wolf.GetComponent<Controller>().Name;
        Wolf.GetComponent<Controller>().SaveData();
        UserPrefs.Save();
    }

    #endregion

    private void checkifGameQuit()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape, which is also the Android back key, gives priority to any popup not named
            // "Revive", then to the loading UI, and only with no popup at all does it open Quit.
            // With a Revive popup and no loading UI, it does nothing.
            if (GameObject.FindWithTag("PopUp") != null && !GameObject.FindWithTag("PopUp").name.Contains("Revive"))
            {
                GameObject.FindWithTag("PopUp").GetComponent<PopUp>().OnButtonPress("BackButton");
            }
            else if (GameObject.FindWithTag("LoadingUi") != null)
            {
                GameObject.FindWithTag("LoadingUi").GetComponent<MainMenu>().ExitMenu();
            }
            else if (GameObject.FindWithTag("PopUp") == null)
            {
                Instantiate(Resources.Load("UI/Quit"));
            }

        }
    }

    #region Den View
    /// <summary>
    /// TO Set the DenView
    /// </summary>
    /// <param name="cubIndex"></param>
    public void CubDenView(int cubIndex)
    {
        Time.timeScale = 1;
        GameObject[] CubList = GameObject.FindGameObjectsWithTag("Cub");
        // cubIndex must be below the number of Cub-tagged objects.
        Camera.main.GetComponent<SmoothFollow>().target = CubList[cubIndex].transform;
        DefaultCameraSetting();
        closeBtn.SetActive(true);
    }

    /// <summary>
    /// To Close Cub Den view
    /// </summary>
    public void CloseDenView()
    {
        closeBtn.SetActive(false);
        // The Player needs a child named FollowTarget.
        Camera.main.GetComponent<SmoothFollow>().target = GameObject.FindWithTag("Player").transform.FindChild("FollowTarget").transform;
        DefaultCameraSetting();
        menuHud.SetActive(true);
    }

    /// <summary>
    /// To Set the Defalut setting to the Camera
    /// </summary>
    private void DefaultCameraSetting()
    {
        Camera.main.GetComponent<SmoothFollow>().distance = 6;
        Camera.main.GetComponent<SmoothFollow>().height = 2;
        Camera.main.GetComponent<SmoothFollow>().RotationY = 0;
        Camera.main.GetComponent<SmoothFollow>().rotationDamping = 3;
        Camera.main.GetComponent<SmoothFollow>().heightDamping = 100;
    }

    public void ShowPopup(string message)
    {
        popupText.text = message;
        popup.SetActive(true);
    }
    #endregion

    //Comming from  Controller Script
    public IEnumerator EatClanAnimation()
    {
        // WaitForSeconds and Invoke below both use scaled time and would stall at a scale of 0.
        Time.timeScale = 1;
        GameObject ActivePlayer = GameObject.FindGameObjectWithTag("Player");
        //Hide Menu Hud
        menuHud.SetActive(false);

        //Get a Dead Sheep Ribcage And Put it Infront of Player
        GameObject ribCage = Instantiate(Resources.Load("Prefabs/RibCage_Meat"), ActivePlayer.transform.position + ActivePlayer.transform.forward * 5 + new Vector3(0, 2, 0), Quaternion.identity) as GameObject;
        //while Eating Time Sequece will not be Change
        Time.timeScale = 1;
        if (GameObject.FindWithTag("Player").transform.FindChild("ColorCamera") != null)
        {
            GameObject.FindWithTag("Player").transform.FindChild("ColorCamera").gameObject.SetActive(false);
        }
        //Setting Necessary Parameter For Reenabling AI
        GameObject.FindWithTag("Player").GetComponent<Rigidbody>().isKinematic = true;             
        // The obstacle goes off before the agent comes on, so the two are never enabled together.
        GameObject.FindWithTag("Player").GetComponent<NavMeshObstacle>().enabled = false;
        GameObject.FindWithTag("Player").GetComponent<NavMeshAgent>().enabled = true;
        GameObject.FindWithTag("Player").GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = true;
        GameObject.FindWithTag("Player").GetComponent<Controller>().isAIActive = true;

        SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");

        // The HUD returns at 7 s. Meanwhile the rib cage, spawned 5 units ahead and 2 units up,
        // falls under physics for 3.5 s before being frozen.
        Invoke("ShowHud", 7f);
        yield return new WaitForSeconds(3.5f);

        ribCage.GetComponent<Rigidbody>().isKinematic = true;

        //Gets Player back to The Original State After finishing Effect.
    }


    //Code after Eating
    private void ShowHud()
    {        
        GameObject.FindWithTag("Player").GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = false;                
        // This mirrors EatClanAnimation: the agent goes off before the obstacle comes back on.
        GameObject.FindWithTag("Player").GetComponent<NavMeshAgent>().enabled = false;
        GameObject.FindWithTag("Player").GetComponent<Rigidbody>().isKinematic = false;
        GameObject.FindWithTag("Player").GetComponent<Controller>().isAIActive = false;
        GameObject.FindWithTag("Player").GetComponent<NavMeshObstacle>().enabled = true;

        SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");
    }

}
