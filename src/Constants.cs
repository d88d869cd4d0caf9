/*
 * Holds values shared across the game as static or const members of one class, so any script reads
 * them through the type name with no instance or scene object. Const strings name scenes, prefab
 * and effect paths, UI buttons, pop-ups and store products. Static arrays hold tuning tables read
 * by index. A few static fields carry live state between scripts: LevelMap reads CurrentPlayer to
 * find the local player in online mode, and den data and flags also sit here. Static fields belong
 * to the type, so they keep their values across scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
/// <summary>
/// Every member below is static or const, so the MonoBehaviour base adds nothing the members need;
/// attaching this component to an object gives no per-object data.
/// </summary>
public class Constants : MonoBehaviour
{
    #region IN-Play
    /// <summary>
    /// Nothing in this class assigns it. LevelMap dereferences it without a null check in online
    /// mode, so it must be set before the map opens in an online match.
    /// </summary>
    public static GameObject CurrentPlayer;
    public static string userName;
    public static bool isOnline;
    public const string INAPP_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
    /// <summary>
    /// Each product id pairs with the gem amount of the same number: PACKAGE_1 goes with
    /// PACKAGE_1_GEMS_AMOUNT, 15, and so on up to PACKAGE_4 with 110. Editing one side of a pair
    /// means editing the other, since nothing links them.
    /// </summary>
    public const string PACKAGE_1 = "com.ralvilia.scarywolfonline.15gems";
    public const string PACKAGE_2 = "com.ralvilia.scarywolfonline.35gems";
    public const string PACKAGE_3 = "com.ralvilia.scarywolfonline.80gems";
    public const string PACKAGE_4 = "com.ralvilia.scarywolfonline.110gems";
    public const string Bundle_ID = "com.ralvilia.scarywolf.onlinemultiplayer";
    public const int PACKAGE_1_GEMS_AMOUNT = 15;
    public const int PACKAGE_2_GEMS_AMOUNT = 35;
    public const int PACKAGE_3_GEMS_AMOUNT = 80;
    public const int PACKAGE_4_GEMS_AMOUNT = 110;
    public static bool ShoudIShowCp=true;

    //Player
    public const int MateTimeInHours = 2;
    /// <summary>
    /// Whole hours held as const int, so a fraction of an hour can't be written here. Const values
    /// are copied into callers when they compile, so callers in another assembly keep the old
    /// number until they are rebuilt.
    /// </summary>
    public const int HatchTimeInHours = 2;
    public const int RaiseTimeInHours = 2;
    public const int KidHungerDecreaseTimeInHours = 24;
    public const int KidHealthDecreaseTimeInHours = 24;

    /// <summary>
    /// Unlike the const values around it this is a mutable static, so any script can change it at
    /// runtime and every reader sees the new value for the rest of the session.
    /// </summary>
    public static int StorageCapacity = 19;
    #region Scenes
    public const string MainMenu = "MainMenu";
    public const string GamePlay = "GamePlay";
    public const string GamePlayOffline = "GamePlayOffline";
    #endregion

    #region Prefabs
    /// <summary>
    /// These are plain strings, so the compiler never checks them against the project; a typo or a
    /// renamed asset is not caught when building.
    /// </summary>
    public const string GameManager = "Level/GameManager";
    public const string SoundManager = "Level/SoundManager";

    public const string HealthBar = "UIPrefabs/EnemyHealthBar";
    public const string LevelUp = "UI/LevelUp";
    public const string QuestComplete = "UI/Quest Complete";
    public const string GetPoints = "UIPrefabs/GetPoints";
    public const string PlayerUIImage = "UIPrefabs/Player1";
    public const string CubUIImage = "UIPrefabs/Cub";

    public const string KidUIContainer = "UI/NewKid";
    public const string KidToClanContainer = "UI/KidToClan";
    public const string PlayerIsHungryPopUp = "UI/PlayerIsHungry";

    public const string ElectricTargetMark = "UIPrefabs/ElectricTarget";
    public const string PowerAttackMark = "UIPrefabs/PowerAttackTarget";
    public const string QuestText = "Quest/Quest";
    public const string RibCage = "Prefabs/RibCage_Meat";

    public const string BloodExplode = "Effects/Blood";
    public const string BloodSpread = "Effects/bloodSpread";
    public const string RunEffect = "Effects/RunEffect";
    public const string EatEffect = "Effects/Eat";
    public const string LevelUpEffect = "Effects/LevelUpEffect";
    /// <summary>
    /// These four names carry no folder prefix, unlike the Effects/ paths above.
    /// </summary>
    public const string DustEffect = "DustStorm";
    public const string LeavesFalling = "LeavesFallingYellow";
    public const string ClawTrail1 = "Trail1";
    public const string ClawTrail2 = "Trail2";

    public const string PlayerPrefab = "Prefabs/Player2";
    public const string LionessPartner = "WolfPrefabsRagdoll/WolfFemalePartner";
    public const string Cub = "WolfPrefabsRagdoll/Cub";
    public const string CubGrown = "WolfPrefabsRagdoll/CubGrown";
    public const string LionPartner = "WolfPrefabsRagdoll/WolfMalePartner";
    #endregion

    #region Button Names
    public const string EatButton = "Eat";
    public const string AttackButton = "Attack";
    public const string SprintButton = "Sprint";
    public const string DrinkButton = "Drink";
    public const string SleepButton = "Sleep";
    public const string MateButton = "Mate";
    public const string SneakButton = "Sneak";
    public const string PeeButton = "Pee";
    public const string RoarButton = "Roar";
    public const string ElectricAttackButton = "ElectricAttack";
    public const string PowerAttackButton = "PowerAttack";

    
    #endregion

    #region PostFxNames
    public const string BloodSplash = "BloodSplash";
    public const string NightVision = "NightVision";
    public const string ClawSplash = "ClawSplash";

    #endregion

    #region UI/Pop Up Names
    public const string DenStats = "DenStats";
    public const string JoinClan = "JoinClan";
    public const string GrabButton = "Grab";
    public const string StoreButton = "Store";
    public const string TouchPanel = "TouchPanel";
    public const string PlayerStatsArea = "PlayerStatsArea";
    /// <summary>
    /// From LoadingUi down to QuitUi the values carry a UI/ prefix; the names above this line and
    /// MobileJoystick are bare.
    /// </summary>
    public const string LoadingUi = "UI/Loading";
    public const string RateUsPopup = "UI/RateUs";
    public const string EnjoyingPopup = "UI/Enjoying";
    public const string NotEnoughCoins = "UI/ShortOfCoins";
    public const string UnlockSuccesfull = "UI/Unlocked Successfully";
    public const string SuccesfullPurchase = "UI/Purchase Successfully";
    public const string BuyPopup = "UI/Buy";
    public const string RevivePopup = "UI/Revive";
    public const string VideoNotAvailablePopup = "UI/VideoNotAvailable";
    public const string InAppPurchaseSuccessfull = "UI/InappPurchase Successfully";
    public const string VideoSuccessfully = "UI/Video Successfully";
    public const string QuitUi = "UI/Quit";
    public const string MobileJoystickButton = "MobileJoystick";

    #endregion

    #region MonetizationSdkKeys
    public const string PLAYHAVEN_ANDROID_APP_TOKEN = "YOUR_PLAYHAVEN_ANDROID_APP_TOKEN";
    public const string PLAYHAVEN_ANDROID_APP_SECRET = "YOUR_PLAYHAVEN_ANDROID_APP_SECRET";
    public const string PLAYHAVEN_IOS_APP_TOKEN = "YOUR_PLAYHAVEN_IOS_APP_TOKEN";
    public const string PLAYHAVEN_IOS_APP_SECRET = "YOUR_PLAYHAVEN_IOS_APP_SECRET";

    public const string MOPUB_INTERSTITIAL_ANDROID ="YOUR_MOPUB_INTERSTITIAL_ANDROID_AD_UNIT";
    public const string MOPUB_VIDEO_ANDROID = "YOUR_MOPUB_VIDEO_ANDROID_AD_UNIT";

    public const string MOPUB_INTERSTITIAL_IOS = "YOUR_MOPUB_INTERSTITIAL_IOS_AD_UNIT";
    public const string MOPUB_VIDEO_IOS = "YOUR_MOPUB_VIDEO_IOS_AD_UNIT";

    /// <summary>
    /// Both platforms use the same zone id, so a branch on platform yields the same string either
    /// way.
    /// </summary>
    public const string UNITYADS_ZONEID_ANDROID = "rewardedVideo";
    public const string UNITYADS_ZONEID_IOS = "rewardedVideo";
    #endregion

    #region URLs

    public const string Twitter_Url = "https://twitter.com/example_studio";
    public const string Fb_Url = "https://www.facebook.com/example-studio/";
    public const string PrivacyPolicy_Url = "http://www.studio.example/privacy";

    #endregion

    public const string Inapp_Currency = "Gems";
    /// <summary>
    /// The store link repeats the Bundle_ID text as a literal instead of building on that constant,
    /// so the two must be edited together.
    /// </summary>
    public const string ANDROID_RATEUS_LINK = "market://details?id=com.ralvilia.scarywolf.onlinemultiplayer";
    public const string IOS7_RATEUS_LINK = "itms-apps://itunes.apple.com/app/idYOUR_APP_STORE_ID?at=YOUR_AFFILIATE_TOKEN";
    public const string IOS_RATEUS_LINK = "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_APP_STORE_ID";

    #region Player Base Stats
    /// <summary>
    /// Twenty entries, indices 0 to 19: index 0 is 500 and index 19 is 500000, and reading index 20
    /// or beyond throws IndexOutOfRangeException. The gaps widen from 350 between the first two
    /// entries to 300000 between the last two.
    /// </summary>
    public static float[] XpRequiredToCompleteLevel = new float[] { 500, 850, 1000, 1600, 2800, 3800, 6000, 8000, 10000, 12000, 15000, 22000, 30000, 38000, 46000, 55000, 85000, 100000, 200000, 500000 };
    public static int SmallQuestCompletePrize = 200;
    public static int BigQuestCompletePrize = 500;
    public static float IncreaseEnemyHealthBy = 1f;

    /// <summary>
    /// Twenty entries, the same length as the XP table; the first three are 10, 8 and 6, and every
    /// later one is 4.
    /// </summary>
    public static float[] IncresePlayerHealthBy = { 10f, 8, 6f, 4f, 4f, 4f, 4f, 4f, 4f, 4f, 4f, 4f, 4f, 4f, 4f, 4f, 4f, 4f, 4f, 4f };
    
    public static float PlayerMakeDamage = 2;
    public static float PlayerRunSpeed = 8;
    public static float PlayerGetDamage = 1;
    public static float MaxPartnerCount = 2;
    public static float PlayerStart_Vitality = 15;
    public static int IncreaseIn_AgilityBy = 1;
    public static int IncreaseIn_DexterityBy = 1;
    public static int IncreaseIn_VitalityBy = 1;
    /// <summary>
    /// The three cost tables hold identical values but are separate arrays, so changing an element
    /// in one leaves the others as they are. Each has 16 entries, valid indices 0 to 15, fewer than
    /// the 20 in the per-level tables.
    /// </summary>
    public static int[] Agility_Cost = { 1, 1, 2, 2, 2, 2, 2, 3, 3, 3, 3, 5, 5, 5, 6, 6 };
    public static int[] Dexterity_Cost = { 1, 1, 2, 2, 2, 2, 2, 3, 3, 3, 3, 5, 5, 5, 6, 6 };
    public static int[] Vitality_Cost = { 1, 1, 2, 2, 2, 2, 2, 3, 3, 3, 3, 5, 5, 5, 6, 6 };

    /// <summary>
    /// These three tables each have 20 entries. Stamina rises from .15 at index 0 to .5 and stays
    /// at .5 from index 15. Thirst climbs from .6 and holds at 2.2 from index 13 to the end.
    /// </summary>
    public static float[] StaminaDescreaseLevel = { .15f, .2f, .25f, .3f, .33f, .35f, .37f, .4f, .42f, .44f, .45f, .47f, .47f, .47f, .47f, .5f, .5f, .5f, .5f, .5f };
    public static float[] ThirstDescreaseLevel = { .6f,.7f, 1, 1.2f, 1.2f, 1.2f, 1.2f, 1.2f, 1.2f, 1.2f, 1.4f, 1.6f, 1.8f, 2.2f, 2.2f, 2.2f, 2.2f, 2.2f, 2.2f, 2.2f };
    /// <summary>
    /// Entries 10 to 19 repeat entries 0 to 9, so the value drops from 2 at index 9 back to .8 at
    /// index 10.
    /// </summary>
    public static float[] HungerDescreaseLevel = { .8f, 1.2f, 1.6f, 2, 2, 2, 2, 2, 2, 2, .8f,1.2f, 1.6f, 2, 2, 2, 2, 2, 2, 2 };
    #endregion

    #region Player XP Wallet
    public static int XpKillAnimal = 50;
    public static int XpMarkArea = 100;
    public static int XpSleep = 100;
    public static int XpKillLargeAnimal = 100;
    public static int RewardedVidoGems = 3;
    #endregion

    #region Gameplay

    /// <summary>
    /// A non-generic Hashtable stores keys and values as object, so readers cast what they get
    /// back. Reading a missing key returns null rather than throwing.
    /// </summary>
    public static Hashtable DenData = new Hashtable();
    /// <summary>
    /// Four flags, all false until set; valid indices are 0 to 3.
    /// </summary>
    public static bool[] DenCaptured = new bool[4];
    /// <summary>
    /// Fifteen entries read by index. Entries 0 to 8 are instructions, and entries 9 to 14 all hold
    /// the same completion text, so any index from 9 through 14 shows that message. Index 15 or
    /// above throws.
    /// </summary>
    public static string[] TutorialString = { "Use joystick to walk", "Tap On Sprint to Run Fast ",
    "Go Near Water area and tap on Drink button to fill your thirst!","Hunt a prey, \nTap Attack button to hunt it down ",
        "Tap to eat/store your prey","Move to den area and tap to mark your home ","Press Sleep Button to Sleep in Den",
        "Turn Around and Press Electric Attack button and click on target to launch attack",
        "Move closer to next target and tap power attack ","Congratulation You have completed your tutorial \n Tap Next to continue"
        ,"Congratulation You have completed your tutorial \n Tap Next to continue"
        ,"Congratulation You have completed your tutorial \n Tap Next to continue"
        ,"Congratulation You have completed your tutorial \n Tap Next to continue"
        ,"Congratulation You have completed your tutorial \n Tap Next to continue" ,"Congratulation You have completed your tutorial \n Tap Next to continue" };

    /// <summary>
    /// Fourteen entries, indices 0 to 13.
    /// </summary>
    public static string[] Game_Tips = { "Complete quests to earn rewards.","Completing a level improves your abilities.","Mate and grow your pups for hunt.","Eat, Drink and Sleep.","Beat wolves and build a clan.",
    "Power attack can kill mighty bosses in one go.","Spot your enemies on map and hunt them.","Resurrect your wolf by watching a free Ad",
    "Improve your abilities and kill quickly.","Customise your wolf with different colors.","Keep an eye on your health and energy levels.",
    "Night vision can help you to spot enemies in darkness.","Mark your den and sleep.","Use Electric Attack to kill escaping animals."
    };

    #endregion


    #endregion




    /// <summary>
    ///  LION VS WOLF NAMES SUCH
    /// </summary>
    public static string[] Main_Lion_Names = { "Magan" };
    public static string[] Lion_Names = { "Akira", "Arctic", "Adolph", "Artodo" };

}
