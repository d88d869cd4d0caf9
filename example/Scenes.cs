/*
 * Builds the game's scenes and prefabs in code for the engine. Register maps the MainMenu scene
 * and both gameplay scene names to builder methods, and each prefab name to a factory. The
 * builders assemble objects with small helpers (Make, UI, Tagged, At, Hidden), each of which
 * returns the object it made or was given, so calls can be nested. MainMenu creates the menu
 * managers once. Level builds the HUD, the managers, the world, the player and the map, and reads
 * GameManager.currentMode to add the online extras. Lobby is created only online and shows the HUD
 * from its Start.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using BehaviorDesigner.Runtime;
using AdvancedNightVision;
using UnityStandardAssets.Utility;

/// <summary>
/// The host's part: the scenes and prefabs the engine would load from the project's assets, with
/// the objects, tags, names and inspector values the scripts look up.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// HUD buttons that are active as soon as the level is built.
    /// </summary>
    static readonly string[] Buttons = { "Attack", "Sprint", "Sneak", "JumpAttack", "PowerAttack", "ElectricAttack", "Roar" };
    /// <summary>
    /// HUD buttons created inactive. Eat and Drink also get a FillAmount child image set to 0.
    /// </summary>
    static readonly string[] HiddenButtons = { "Eat", "Drink", "Store", "Grab", "Pee", "Sleep", "Mate", "JoinClan", "NightVision" };
    /// <summary>
    /// Area markers, placed by Level on a grid five wide with 300 between neighbours.
    /// </summary>
    static readonly string[] Areas = { "StagArea", "EagleArea", "DeerArea", "RabbitArea", "GazelleArea", "BearArea", "wilddogArea", "ElephantArea", "CROCODILEArea", "FoxArea", "LeopardArea", "PolarBearArea", "SeagullArea", "GoatArea", "CougerArea" };

    public static void Register()
    {
        Engine.RegisterScene(Constants.MainMenu, MainMenu);
        // Both gameplay scene names share the same builder, so offline and online levels differ
        // only through the currentMode checks inside Level.
        Engine.RegisterScene(Constants.GamePlayOffline, Level);
        Engine.RegisterScene(Constants.GamePlay, Level);
        Engine.RegisterPrefab(Constants.LoadingUi, () => Tagged(Make("Loading", null, typeof(MainMenu)), "LoadingUi"));
        string[][] popups = {
            new[] { Constants.QuitUi, "Do you want to quit?" }, new[] { Constants.RevivePopup, "Your wolf is dead. Revive or Restart?" },
            new[] { Constants.EnjoyingPopup, "Enjoying the game? Rate us!" }, new[] { Constants.LevelUp, "Level up!" },
            new[] { Constants.QuestComplete, "Quest complete" }, new[] { Constants.InAppPurchaseSuccessfull, "Purchase successful" },
            new[] { Constants.PlayerIsHungryPopUp, "Your wolf is hungry" } };
        // The foreach variable is a fresh variable on each pass, so each popup factory captures
        // its own name and message pair.
        foreach (string[] popup in popups)
            Engine.RegisterPrefab(popup[0], () => Popup(popup[1]));
        // GetPoints is a bare UI object with one child Text.
        Engine.RegisterPrefab(Constants.GetPoints, () => { GameObject go = UI("GetPoints", null); UI("Text", go.transform, typeof(Text)); return go; });
        Engine.RegisterPrefab(Constants.ElectricTargetMark, () => Tagged(UI("ElectricTarget", null, typeof(ElectricAttakMarkTarget)), "Target"));
        Engine.RegisterPrefab(Constants.PowerAttackMark, () => Tagged(UI("PowerAttackTarget", null, typeof(PowerAttackTarget)), "Target"));
        Engine.RegisterPrefab(Constants.PlayerUIImage, () =>
        {
            // The panel's HealthBar field is set to its own child image.
            GameObject panel = UI("Player1", null, typeof(PlayerHealthSystem));
            panel.GetComponent<PlayerHealthSystem>().HealthBar = UI("HealthBar", panel.transform, typeof(Image)).GetComponent<Image>();
            return panel;
        });
        // LionessPartner builds a female wolf and LionPartner a male one. Both are inactive and
        // not enemies, so Wolf turns their BehaviorTree on.
        Engine.RegisterPrefab(Constants.LionessPartner, () => Wolf("WolfFemalePartner", "PlayerPartner", true, false, false));
        Engine.RegisterPrefab(Constants.LionPartner, () => Wolf("WolfMalePartner", "PlayerPartner", false, false, false));
        Engine.RegisterPrefab(Constants.Cub, () => Tagged(Make("Cub", null, typeof(Animator)), "Cub"));
        Engine.RegisterPrefab(Constants.RibCage, () => Make("RibCage_Meat", null, typeof(Rigidbody)));
    }

    static GameObject Make(string name, Transform parent, params Type[] types)
    {
        // Components are added through the GameObject constructor. The parent is set only when one
        // is given, so null leaves the object at the root.
        GameObject go = new GameObject(name, types);
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    static GameObject UI(string name, Transform parent, params Type[] types)
    {
        // RectTransform is always placed ahead of the requested component types.
        return Make(name, parent, new[] { typeof(RectTransform) }.Concat(types).ToArray());
    }

    static GameObject Tagged(GameObject go, string tag)
    {
        go.tag = tag;
        return go;
    }

    static GameObject At(GameObject go, float x, float z)
    {
        // Places the object on the ground plane at y 0, with x and z in world coordinates.
        go.transform.position = new Vector3(x, 0, z);
        return go;
    }

    static GameObject Hidden(GameObject go)
    {
        // Deactivates the object and returns it, so the call can be nested inside an assignment or
        // another helper.
        go.SetActive(false);
        return go;
    }

    static GameObject Popup(string message)
    {
        // The PopUp tag is what Host.Status searches for when it prints each popup's MessageText.
        GameObject go = Tagged(UI("PopUp", null, typeof(PopUp)), "PopUp");
        go.GetComponent<PopUp>().MessageText = UI("Message", go.transform, typeof(Text)).GetComponent<Text>();
        go.GetComponent<PopUp>().MessageText.text = message;
        return go;
    }

    static Text TextOn(GameObject go, string text)
    {
        // The label is a new child named "Text" under the given object.
        Text label = UI("Text", go.transform, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    public static GameObject Wolf(string name, string tag, bool female, bool active, bool enemy)
    {
        // Every wolf, whether player, partner, rival or remote, gets the same component set and
        // children. Only the flags set at the end differ.
        GameObject go = Tagged(Make(name, null, typeof(Controller), typeof(PlayerStatsSystem), typeof(PlayerCollisionSystem), typeof(Rigidbody), typeof(CapsuleCollider),
            typeof(NavMeshAgent), typeof(NavMeshObstacle), typeof(Animator), typeof(AudioSource), typeof(PhotonView), typeof(BehaviorTree)), tag);
        foreach (string child in new[] { "FollowTarget", "BloodPoint", "PointA", "PointB", "PointC" })
            Make(child, go.transform);
        Make("wolf_Wolf_polySurface1", go.transform, typeof(SkinnedMeshRenderer));
        // In local space, MatePosition sits 1.5 to the side and DragPoint 1.5 ahead.
        Make("MatePosition", go.transform).transform.localPosition = new Vector3(1.5f, 0, 0);
        Controller wolf = go.GetComponent<Controller>();
        wolf.DragPoint = Make("DragPoint", go.transform);
        wolf.DragPoint.transform.localPosition = new Vector3(0, 0, 1.5f);
        wolf.fur = Make("fur", go.transform);
        // The arrow and all effect objects start inactive.
        wolf.TutorialArrow = Hidden(Make("TutorialArrow", go.transform));
        wolf.PeeEffect = Hidden(Make("PeeEffect", go.transform));
        wolf.MateEffect = Hidden(Make("MateEffect", go.transform));
        wolf.FlyEffect = Hidden(Make("FlyEffect", go.transform));
        wolf.PuchEffect = Hidden(Make("PuchEffect", go.transform));
        wolf.PuchEffect2 = Hidden(Make("PuchEffect2", go.transform));
        wolf.BiteEffet = Hidden(Make("BiteEffect", go.transform, typeof(ParticleSystem)));
        wolf.RoarSound = new AudioClip { name = "Roar" };
        // A single BehaviorTree is assigned to both PartnerAI and EnemeyAI.
        wolf.PartnerAI = wolf.EnemeyAI = go.GetComponent<BehaviorTree>();
        wolf.Name = name;
        wolf.isFemale = female;
        wolf.isActive = active;
        wolf.IsEnemy = enemy;
        wolf.Health = 20;
        wolf.WalkSpeed = 3;
        wolf.SprintSpeed = 6;
        // The NavMeshAgent starts disabled on every wolf.
        go.GetComponent<NavMeshAgent>().enabled = false;
        // The three cases are as follows. The player (active, not enemy) gets AI off, stats on and
        // a solid collider. A partner (neither active nor enemy) gets AI on, stats on and a
        // trigger collider. The rival (enemy) gets AI off, stats off and a trigger collider.
        go.GetComponent<BehaviorTree>().enabled = !active && !enemy;
        go.GetComponent<PlayerStatsSystem>().isActivePlayer = active;
        go.GetComponent<PlayerStatsSystem>().enabled = !enemy;
        go.GetComponent<CapsuleCollider>().isTrigger = !active;
        return go;
    }

    static GameObject Prey(string name, string tag, float x, float z, float health)
    {
        GameObject go = At(Tagged(Make(name, null, typeof(Charactor), typeof(Animator), typeof(Rigidbody),
            typeof(BehaviorTree), typeof(NavMeshAgent), typeof(PhotonView), typeof(GrabObject)), tag), x, z);
        // A trigger sphere of radius 1.5 is added on top of the listed components.
        SphereCollider reach = go.AddComponent<SphereCollider>();
        reach.isTrigger = true;
        reach.radius = 1.5f;
        foreach (string point in new[] { "p1", "p2", "p3" })
            Make(point, go.transform);
        // Health goes through Charactor.setHealth. Charactor.gethit reduces it and triggers death
        // at zero or below.
        go.GetComponent<Charactor>().setHealth(health);
        return go;
    }

    static void MainMenu()
    {
        // Returns early when a GameManager object already exists, so loading MainMenu again does
        // not build a second set of managers.
        if (GameObject.Find("GameManager") != null)
            return;
        GameObject sound = Make("SoundManager", null, typeof(SoundManager));
        // One AudioSource child per sound name. Host.Status lists the ones that are playing.
        foreach (string effect in new[] { "MenuBG", "LevelUp", "Run", "Water", "Attack", "Attack2", "Pee", "Roar", "Drink", "Eat1" })
            Make(effect, sound.transform, typeof(AudioSource));
        Make("GameManager", null, typeof(GameManager));
    }

    static void Level()
    {
        // The mode is read once, while the level builds. Host.Start sets it before it requests the
        // level.
        bool online = GameManager.currentMode == GameManager.GameMode.ONLINE;
        GameObject hud = Tagged(UI("HUD", null), "InGameHud");
        UIReferenceManager ui = Make("UIReferenceManager", null, typeof(UIReferenceManager)).GetComponent<UIReferenceManager>();
        ui.Hud = hud;
        ui.Sprites = new[] { "sprint-p", "sprint-up", "electric-attack-p", "electric-attack-up" }.Select(n => new Sprite(n)).ToArray();
        UI("Controlls", hud.transform);
        // Each button gets a Hint child that starts hidden. Whether the button starts active
        // depends only on its membership in HiddenButtons.
        foreach (string name in Buttons.Concat(HiddenButtons))
        {
            GameObject button = UI(name, hud.transform, typeof(Button), typeof(Image));
            Hidden(UI("Hint", button.transform));
            if (name == "Eat" || name == "Drink")
                UI("FillAmount", button.transform, typeof(Image)).GetComponent<Image>().fillAmount = 0;
            button.SetActive(!HiddenButtons.Contains(name));
        }
        Hidden(UI("BloodSplash", hud.transform, typeof(Image)));
        // Outside the HUD root, so that it is found while the HUD is hidden.
        TextOn(UI("Level", null), "Lvl " + (UserPrefs.CurrentLevel + 1));
        UI(Constants.PlayerStatsArea, hud.transform);
        GameObject playerList = UI("PlayerList", hud.transform, typeof(PlayersInfo));
        playerList.GetComponent<PlayersInfo>().MessageText = TextOn(playerList, "");

        // The LevelManager tag is how Charactor, DenScript, Host.Press and Host.Status find this
        // object.
        GameObject levelObject = Tagged(Make("LevelManager", null, typeof(LevelManager), typeof(PlyerSaveData)), "LevelManager");
        LevelManager level = levelObject.GetComponent<LevelManager>();
        level.XpText = UI("XP", hud.transform, typeof(Text)).GetComponent<Text>();
        level.XpFill = UI("XpFill", hud.transform, typeof(Image)).GetComponent<Image>();
        // DenStats gets a child Text, which DenScript.DisplayStats fills and shows.
        level.DenStats = Hidden(UI(Constants.DenStats, hud.transform));
        TextOn(level.DenStats, "");
        level.popup = Hidden(UI("Popup", hud.transform));
        level.popupText = TextOn(level.popup, "");
        level.closeBtn = Hidden(UI("CloseDenView", hud.transform, typeof(Button)));
        level.QuestTutorial = Hidden(UI("QuestTutorial", hud.transform));
        level.MenuTutorial = Hidden(UI("MenuTutorial", hud.transform));
        level.menuHud = hud;
        level.male = new Sprite("male");
        level.female = new Sprite("female");

        GameObject tutorial = Tagged(UI("TutorialManager", null, typeof(TutorialManager)), "TutorialManager");
        tutorial.GetComponent<TutorialManager>().TutorialText = TextOn(tutorial, "");
        Make("QuestManager", null, typeof(QuestManager));
        EffectReferance effects = Make("EffectReferance", null, typeof(EffectReferance)).GetComponent<EffectReferance>();
        // The effects are inactive children of EffectReferance, in the order BloodSplash,
        // ClawSplash, DustEffect, LeavesFalling.
        effects.Effects = new[] { Constants.BloodSplash, Constants.ClawSplash, Constants.DustEffect, Constants.LeavesFalling }.Select(n => Hidden(Make(n, effects.transform))).ToArray();
        effects.NightVision = Make(Constants.NightVision, effects.transform, typeof(DemoAdvancedNightVision));
        effects.NightVision.GetComponent<DemoAdvancedNightVision>().enabled = false;
        // Status reads Hour from the object with this tag.
        Tagged(Make("UniStorm", null, typeof(UniStormMobileWeatherSystem_C)), "UniStorm").GetComponent<UniStormMobileWeatherSystem_C>().startTime = 0.5f;

        // The world: walking forward from the start reaches water, prey, a rival wolf and a den.
        Transform terrain = At(Make("Terrain", null), -1000, -1000).transform;
        // The water trigger is 8 by 4 and centred at (0, 8), so it spans x from -4 to 4 and z from
        // 6 to 10.
        BoxCollider water = Tagged(At(Make("Water", null, typeof(BoxCollider)), 0, 8), "Water").GetComponent<BoxCollider>();
        water.isTrigger = true;
        water.size = new Vector3(8, 2, 4);
        // The first den is at (0, 24), ahead of the start. The other three are 300 away on the
        // diagonals.
        float[][] dens = { new float[] { 0, 24 }, new float[] { 300, 300 }, new float[] { -300, 300 }, new float[] { 300, -300 } };
        for (int i = 0; i < dens.Length; i++)
        {
            // Names run DenArea1 to DenArea4. DenScript reads the number after "DenArea", minus
            // one, as its index in Constants.DenCaptured.
            BoxCollider den = Tagged(At(Make("DenArea" + (i + 1), null, typeof(DenScript), typeof(BoxCollider)), dens[i][0], dens[i][1]), "DenArea").GetComponent<BoxCollider>();
            den.isTrigger = true;
            den.size = new Vector3(4, 2, 4);
        }
        for (int i = 0; i < Areas.Length; i++)
            Tagged(At(Make(Areas[i], null), (i % 5) * 300 - 600, (i / 5) * 300 - 300), "Area");
        // Two deer at z 14 and 17 with health 10, and a bear at z 30 with health 30. The bear's
        // EnemyBoss tag makes Charactor grant the large-animal XP when it dies.
        Prey("Deer", "Enemy", 0, 14, 10);
        Prey("Deer", "Enemy", -4, 17, 10);
        Prey("Bear", "EnemyBoss", -8, 30, 30);
        // The rival wolf at (7, 14) is tagged Enemy and has 20 health, like the other wolves.
        At(Wolf("Rival", "Enemy", false, false, true), 7, 14).GetComponent<Controller>().setHealth(20);
        GameObject partner = At(Wolf("Luna", "PlayerPartner", true, false, false), -3, -3);
        partner.GetComponent<Controller>().DataKey = "Luna1";
        GameObject player = Wolf("Wolf", "Player", false, true, false);
        player.GetComponent<Controller>().DataKey = "Wolf1";
        if (online)
        {
            // Online, Host.Player reads this field. The remote wolf is also tagged Player but has
            // PhotonView.isMine set to false.
            Constants.CurrentPlayer = player;
            At(Wolf("Remote", "Player", true, false, false), 20, 0).GetComponent<PhotonView>().isMine = false;
        }

        GameObject camera = Tagged(Make("Main Camera", null, typeof(Camera), typeof(SmoothFollow), typeof(TouchCamera)), "MainCamera");
        camera.GetComponent<Camera>().fieldOfView = 70;
        // The camera follows the player's FollowTarget child, which Wolf creates.
        camera.GetComponent<SmoothFollow>().target = player.transform.FindChild("FollowTarget");
        Make("skyCam", null, typeof(Camera));
        Make("GroundCam", null, typeof(Camera));

        // The map: the terrain's 2000 x 2000 area drawn on a 1024 x 1024 image that scrolls.
        GameObject mapPanel = Hidden(UI("MapPanel", hud.transform, typeof(ScrollRect), typeof(LevelMap)));
        RectTransform mapImage = (RectTransform)UI("MapImage", mapPanel.transform).transform;
        // The map image is 1024 by 1024, and the terrain object is placed at (-1000, -1000).
        mapImage.rect = new Rect(0, 0, 1024, 1024);
        LevelMap map = mapPanel.GetComponent<LevelMap>();
        map.TerrainObject = terrain;
        map.Map = mapImage;
        map.SelectedHome = new Sprite("home-selected");
        map.UnselectedHome = new Sprite("home");
        // Every public RectTransform field of LevelMap whose name contains "Blip" gets a marker
        // image with an Arrow child under MapImage. The marker is assigned by reflection, so a new
        // blip field is wired without changes here.
        foreach (FieldInfo blip in typeof(LevelMap).GetFields().Where(f => f.FieldType == typeof(RectTransform) && f.Name.Contains("Blip")))
        {
            GameObject mark = UI(blip.Name, mapImage, typeof(Image));
            UI("Arrow", mark.transform);
            blip.SetValue(map, mark.transform);
        }
        // The Lobby exists only online, so offline the HUD is not shown through it.
        if (online)
            Make("Lobby", null, typeof(Lobby));
    }
}

/// <summary>
/// Stands in for the game server's lobby: once the level has started the local wolf is spawned and
/// the HUD shows.
/// </summary>
public class Lobby : MonoBehaviour
{
    void Start()
    {
        // Shows the HUD from Start, which the Lobby created by Level in online mode runs.
        SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
    }
}
