/*
 * Draws a minimap by turning world positions into local positions on a UI map image. Start finds
 * the local player, the hunting areas, the cub and three dens by tag and object name and stores
 * their transforms. Update then moves each blip every frame, shows owned dens with a different
 * sprite, and on the first frame after each enable scrolls the map toward the player's blip. In
 * online matches, enabling the component clones the player blip once per remote player at that
 * moment, and disabling it destroys those clones. Every conversion takes X and Z relative to
 * TerrainObject and scales a 2000 by 2000 area onto the Map rectangle.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMap : MonoBehaviour
{
    /// <summary>
    /// Its world position is the map's origin: a point at this position lands on local (0, 0) in
    /// the blip's parent.
    /// </summary>
    public Transform TerrainObject;
    /// <summary>
    /// Start overwrites any Inspector value, and so does the first Update after each enable.
    /// </summary>
    public Transform Player;
    public Transform StagArea;
    public Transform EagleArea;
    public Transform DeerArea;
    public Transform RabbitArea;
    public Transform GazelleArea;
    public Transform WildDogArea;
    public Transform ElephantArea;
    public Transform CrocoDileArea;
    public Transform FoxArea;
    public Transform LeopardArea;
    public Transform BoarArea;
    public Transform SeagullArea;
    public Transform CheetehArea;
    public Transform GoatArea;
    public Transform Home1;
    public Transform Home2;
    public Transform Home3;
    public Transform BearArea;
    public Transform Cub;
    /// <summary>
    /// Only its rect size is used here; every blip position is a fraction of TerrainWidth or
    /// TerrainHeight multiplied by this width or height.
    /// </summary>
    public RectTransform Map;
    /// <summary>
    /// Marks the local player and also serves as the template that ShowPlayerBlips clones for
    /// remote players, so its state when the map is enabled is copied into each clone.
    /// </summary>
    public RectTransform PlayerBlip;
    public RectTransform stagBlip;
    public RectTransform eagleBlip;
    public RectTransform DeerBlip;
    public RectTransform RabbitBlip;
    public RectTransform GazelleBlip;
    public RectTransform WildDogBlip;
    public RectTransform ElephantBlip;
    public RectTransform CrocoDileBlip;
    public RectTransform FoxBlip;
    public RectTransform LeopardBlip;
    public RectTransform BoarBlip;
    public RectTransform SeagullBlip;
    public RectTransform CheetehBlip;
    public RectTransform goatBlip;
    public RectTransform homeBlip1;
    public RectTransform homeBlip2;
    public RectTransform homeBlip3;
    public RectTransform BearBlip;
    public RectTransform CubBlip;
    public Sprite UnselectedHome;
    public Sprite SelectedHome;
    /// <summary>
    /// The number of world units the full map width and height stand for. For example, a point 500
    /// units along x from TerrainObject on a map 1000 wide gives 500 / 2000 * 1000 = 250 local
    /// units.
    /// </summary>
    float TerrainWidth = 2000;
    float TerrainHeight = 2000;
    float xPosition;
    float yPosition;
    /// <summary>
    /// Reset to false on each enable; the first Update after that searches for the player again and
    /// sets the scroll position once, then sets this to true.
    /// </summary>
    bool setPlayer;
    GameObject[] arrPlayers;
    /// <summary>
    /// Holds the remote-player clones made by ShowPlayerBlips so that OnDisable can destroy them.
    /// </summary>
    GameObject[] arrPlayerBlips;
    // Use this for initialization
    void Start()
    {
        // Offline, the player is found by tag, and FindWithTag returns a single match. Online,
        // every networked player carries the Player tag, as ShowPlayerBlips relies on, so the
        // shared Constants.CurrentPlayer is used instead of a tag search.
        if (GameManager.currentMode == GameManager.GameMode.OFFLINE)
        {
            Player = GameObject.FindWithTag("Player").transform;
        }
        else
        {
            Player = Constants.CurrentPlayer.transform;
        }

        // Names are matched exactly and case-sensitively, such as wilddogArea and CROCODILEArea.
        // An object with any other name is ignored, and when two share a name the later one in the
        // array wins.
        GameObject[] arrAreas = GameObject.FindGameObjectsWithTag("Area");
        foreach (GameObject area in arrAreas)
        {
            switch (area.name)
            {
                case "StagArea":
                    StagArea = area.transform;
                    break;
                case "EagleArea":
                    EagleArea = area.transform;
                    break;
                case "DeerArea":
                    DeerArea = area.transform;
                    break;
                case "RabbitArea":
                    RabbitArea = area.transform;
                    break;
                case "GazelleArea":
                    GazelleArea = area.transform;
                    break;
                case "BearArea":
                    BearArea = area.transform;
                    break;
                case "wilddogArea":
                    WildDogArea = area.transform;
                    break;
                case "ElephantArea":
                    ElephantArea = area.transform;
                    break;
                case "CROCODILEArea":
                    CrocoDileArea = area.transform;
                    break;
                case "FoxArea":
                    FoxArea = area.transform;
                    break;
                case "LeopardArea":
                    LeopardArea = area.transform;
                    break;
                // The object named PolarBearArea fills BoarArea and CougerArea fills CheetehArea,
                // so those two blips follow those objects.
                case "PolarBearArea":
                    BoarArea = area.transform;
                    break;
                case "SeagullArea":
                    SeagullArea = area.transform;
                    break;
                case "GoatArea":
                    GoatArea = area.transform;
                    break;
                case "CougerArea":
                    CheetehArea = area.transform;
                    break;
            }

        }
        // When no cub exists, Cub keeps its Inspector value, which may be null, and Update then
        // skips the cub blip.
        if (GameObject.FindWithTag("Cub"))
        {
            Cub = GameObject.FindWithTag("Cub").transform;
        }
        // Only DenArea2, DenArea3 and DenArea4 are used, mapped to Home1, Home2 and Home3 in that
        // order. Update reads a DenScript on each, so each must be found here or set in the
        // Inspector.
        GameObject[] arrDens = GameObject.FindGameObjectsWithTag("DenArea");
        foreach (GameObject den in arrDens)
        {
            switch (den.name)
            {
                case "DenArea2":
                    Home1 = den.transform;
                    break;
                case "DenArea3":
                    Home2 = den.transform;
                    break;
                case "DenArea4":
                    Home3 = den.transform;
                    break;
            }
        }
    }
    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, so ShowPlayerBlips can rely only
    /// on Inspector fields and its own searches, not on what Start fills in. Resetting setPlayer
    /// makes the next Update scroll the map again each time it opens.
    /// </summary>
    void OnEnable()
    {
      
        setPlayer = false;
        ShowPlayerBlips();
    }
    /// <summary>
    /// Online only: each Player-tagged object whose PhotonView is not owned by this client gets a
    /// clone of PlayerBlip, placed with the same scaling Update uses. Update never moves these
    /// clones, so they show where remote players stood when the map was enabled.
    /// </summary>
    void ShowPlayerBlips()
    {
        arrPlayers = GameObject.FindGameObjectsWithTag("Player");
        if (GameManager.currentMode == GameManager.GameMode.ONLINE)
        {
            foreach (GameObject player in arrPlayers)
            {
                if (!player.GetComponent<PhotonView>().isMine)
                {
                    // These locals hide the xPosition and yPosition fields, so the fields Update
                    // uses are left untouched.
                    float xPosition = player.transform.position.x - TerrainObject.position.x;
                    float yPosition = player.transform.position.z - TerrainObject.position.z;
                    RectTransform _playerBlip = Instantiate(PlayerBlip, new Vector3(0, 0, 0), Quaternion.identity) as RectTransform;
                    // The parent is looked up by the name MapImage. Assigning transform.parent
                    // keeps the world transform, which is why the scale is reset to 1 and the
                    // position is set in local space afterwards.
                    _playerBlip.transform.parent = GameObject.Find("MapImage").transform;
                    // The query after the loop and OnDisable both find the clones again through
                    // this tag.
                    _playerBlip.tag = "PlayerBlip";
                    _playerBlip.transform.localScale = new Vector3(1, 1, 1);
                    _playerBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
                    // The child arrow turns by the negated yaw. A positive Y rotation in the world
                    // turns clockwise seen from above, while a positive Z rotation on a UI element
                    // turns counterclockwise. The blip root is then kept at zero, so only the
                    // arrow shows heading.
                    _playerBlip.transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, -player.transform.eulerAngles.y);
                    _playerBlip.localEulerAngles = new Vector3(0, 0, 0);
                }
            }
            // Queried after the loop, so it holds every clone, and none when no player is found.
            arrPlayerBlips = GameObject.FindGameObjectsWithTag("PlayerBlip");
        }
    }
    void OnDisable()
    {
        // This uses the same mode check as ShowPlayerBlips, which fills arrPlayerBlips; in offline
        // mode the array is never assigned and is not read.
        if (GameManager.currentMode == GameManager.GameMode.ONLINE)
        {
            foreach (GameObject player in arrPlayerBlips)
            {             
                    // DestroyImmediate removes each clone at once. With Destroy, a clone would
                    // last until the end of the frame, and an enable in that same frame would find
                    // it again by tag alongside the new clones.
                    DestroyImmediate(player);              
            }
        }
        print("script was removed");
    }

    // Update is called once per frame
    void Update()
    {
        // This uses whatever Player holds now; a player found by the search further down takes
        // effect from the next frame.
        xPosition = Player.position.x - TerrainObject.position.x;
        yPosition = Player.position.z - TerrainObject.position.z;
        PlayerBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        PlayerBlip.transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, -Player.eulerAngles.y);
        PlayerBlip.localEulerAngles = new Vector3(0, 0, 0);

        //Area
        xPosition = StagArea.position.x - TerrainObject.position.x;
        // Each area block repeats the same conversion. Every area and den transform is read with
        // no null check, so one that Start didn't find and the Inspector didn't set throws a
        // NullReferenceException here, and the blips after it are not moved that frame.
        yPosition = StagArea.position.z - TerrainObject.position.z;
        stagBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        stagBlip.localEulerAngles = new Vector3(0, 0, 0);

        xPosition = BearArea.position.x - TerrainObject.position.x;
        yPosition = BearArea.position.z - TerrainObject.position.z;
        BearBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        BearBlip.localEulerAngles = new Vector3(0, 0, 0);

        xPosition = DeerArea.position.x - TerrainObject.position.x;
        yPosition = DeerArea.position.z - TerrainObject.position.z;
        DeerBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        DeerBlip.localEulerAngles = new Vector3(0, 0, 0);

        xPosition = RabbitArea.position.x - TerrainObject.position.x;
        yPosition = RabbitArea.position.z - TerrainObject.position.z;
        RabbitBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        RabbitBlip.localEulerAngles = new Vector3(0, 0, 0);

        xPosition = GazelleArea.position.x - TerrainObject.position.x;
        yPosition = GazelleArea.position.z - TerrainObject.position.z;
        GazelleBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        GazelleBlip.localEulerAngles = new Vector3(0, 0, 0);

        xPosition = WildDogArea.position.x - TerrainObject.position.x;
        yPosition = WildDogArea.position.z - TerrainObject.position.z;
        WildDogBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        WildDogBlip.localEulerAngles = new Vector3(0, 0, 0);

        xPosition = ElephantArea.position.x - TerrainObject.position.x;
        yPosition = ElephantArea.position.z - TerrainObject.position.z;
        ElephantBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        ElephantBlip.localEulerAngles = new Vector3(0, 0, 0);

        xPosition = CrocoDileArea.position.x - TerrainObject.position.x;
        yPosition = CrocoDileArea.position.z - TerrainObject.position.z;
        CrocoDileBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        CrocoDileBlip.localEulerAngles = new Vector3(0, 0, 0);

        xPosition = FoxArea.position.x - TerrainObject.position.x;
        yPosition = FoxArea.position.z - TerrainObject.position.z;
        FoxBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        FoxBlip.localEulerAngles = new Vector3(0, 0, 0);

        xPosition = LeopardArea.position.x - TerrainObject.position.x;
        yPosition = LeopardArea.position.z - TerrainObject.position.z;
        LeopardBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        LeopardBlip.localEulerAngles = new Vector3(0, 0, 0);

        xPosition = BoarArea.position.x - TerrainObject.position.x;
        yPosition = BoarArea.position.z - TerrainObject.position.z;
        BoarBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        BoarBlip.localEulerAngles = new Vector3(0, 0, 0);

        xPosition = SeagullArea.position.x - TerrainObject.position.x;
        yPosition = SeagullArea.position.z - TerrainObject.position.z;
        SeagullBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        SeagullBlip.localEulerAngles = new Vector3(0, 0, 0);

        xPosition = CheetehArea.position.x - TerrainObject.position.x;
        yPosition = CheetehArea.position.z - TerrainObject.position.z;
        CheetehBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        CheetehBlip.localEulerAngles = new Vector3(0, 0, 0);

        xPosition = GoatArea.position.x - TerrainObject.position.x;
        yPosition = GoatArea.position.z - TerrainObject.position.z;
        goatBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        goatBlip.localEulerAngles = new Vector3(0, 0, 0);

        //Den
        xPosition = Home1.position.x - TerrainObject.position.x;
        yPosition = Home1.position.z - TerrainObject.position.z;
        // The sprite is chosen again every frame from the den's OwnDen flag, so a change of
        // ownership shows on the next frame without any event.
        if (Home1.gameObject.GetComponent<DenScript>().OwnDen)
        {
            homeBlip1.GetComponent<Image>().sprite = SelectedHome;
        }
        else
        {
            homeBlip1.GetComponent<Image>().sprite = UnselectedHome;
        }
        homeBlip1.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        homeBlip1.localEulerAngles = new Vector3(0, 0, 0);

        xPosition = Home2.position.x - TerrainObject.position.x;
        yPosition = Home2.position.z - TerrainObject.position.z;
        if (Home2.gameObject.GetComponent<DenScript>().OwnDen)
        {
            homeBlip2.GetComponent<Image>().sprite = SelectedHome;
        }
        else
        {
            homeBlip2.GetComponent<Image>().sprite = UnselectedHome;
        }
        homeBlip2.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        homeBlip2.localEulerAngles = new Vector3(0, 0, 0);

        xPosition = Home3.position.x - TerrainObject.position.x;
        yPosition = Home3.position.z - TerrainObject.position.z;
        if (Home3.gameObject.GetComponent<DenScript>().OwnDen)
        {
            homeBlip3.GetComponent<Image>().sprite = SelectedHome;
        }
        else
        {
            homeBlip3.GetComponent<Image>().sprite = UnselectedHome;
        }
        homeBlip3.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
        homeBlip3.localEulerAngles = new Vector3(0, 0, 0);

        // Unity's bool conversion is false both for null and for a destroyed object, so the cub
        // blip simply stops moving once the cub is gone.
        if (Cub)
        {
            xPosition = Cub.position.x - TerrainObject.position.x;
            yPosition = Cub.position.z - TerrainObject.position.z;
            CubBlip.localPosition = new Vector3((xPosition / TerrainWidth) * Map.rect.width, (yPosition / TerrainHeight) * Map.rect.height, 0);
            CubBlip.localEulerAngles = new Vector3(0, 0, 0);
        }
        if (!setPlayer)
        {
            // The player is searched again once per enable, so a player object that replaced an
            // earlier one is picked up.
            if (GameManager.currentMode == GameManager.GameMode.OFFLINE)
            {
                Player = GameObject.FindWithTag("Player").transform;
            }
            else
            {
                Player = Constants.CurrentPlayer.transform;
            }
            // The normalized scroll is the blip's anchored position as a fraction of the map size:
            // a blip at y 250 on a map 1000 high gives 0.25. The blip was placed earlier in this
            // same Update.
            Map.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = (PlayerBlip.anchoredPosition.y / Map.rect.height);
            Map.parent.GetComponent<ScrollRect>().horizontalNormalizedPosition = (PlayerBlip.anchoredPosition.x / Map.rect.width);

            // Set only after scrolling, so the scroll is applied once per enable and later frames
            // leave it alone.
            setPlayer = true;
        }
    }
   
}
