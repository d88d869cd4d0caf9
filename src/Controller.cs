/*
 * Drives one animal unit that can be the player-controlled leader, a clan partner steered by a
 * behavior tree, or an enemy; online, only the local Photon owner runs its logic. FixedUpdate
 * returns early for enemies, inactive partners, the dead and busy states, then reads the joystick
 * into _Move, moves the rigidbody, updates stamina and schedules rest mode. UIButtonPress turns
 * HUD button names into actions such as sprint, pee, sleep, mate, grab, store, join clan and the
 * pounce, power and electric attacks. Most of these actions finish through delayed Invoke
 * callbacks that clear the busy flags again. Save data travels as a pipe-separated string through
 * SetData and SaveData to the level manager's save component, and setPartnerOrPlayer swaps a unit
 * between leader and partner.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;

using System;
using System.Linq;

using UnityEngine.SceneManagement;

using Random = UnityEngine.Random;
using UnityStandardAssets.Utility;
using UnityEngine.UI;

using UnityStandardAssets.CrossPlatformInput;


public class Controller : Animal {
	/// <summary>
	/// Online kill-report latch. Awake and each online hit (Attack, ResetSpecialAttack) set it to
	/// 0, and FixedUpdate raises it to 1 after reporting the current dead target once.
	/// </summary>
	int count = 0;
	#region Properties
	public int speed = 0;
	public int damge = 0;
	/// <summary>
	/// Maximum health. Start passes it to setHealth, the health bar gets it as the maximum beside
	/// getHealth(), and revives restore current health to this value.
	/// </summary>
	public int Health = 0;
	public bool IsDeath;
	public bool IsEnemy;
	/// <summary>
	/// Set in Start from Agility: with Agility 6 it becomes Constants.PlayerRunSpeed + 2.
	/// AttackButtonPress overwrites it with StoreRunSpeed.
	/// </summary>
	public float RunSpeed;
	
	public GameObject SpeedEffect;
	public GameObject PeeEffect;
	public GameObject MateEffect;
	public GameObject FlyEffect;
	public GameObject PuchEffect;
	public GameObject PuchEffect2;
	public GameObject BiteEffet;

	public SmoothFollow CameraSmoothFollow;	
	public AudioClip RoarSound;

	/// <summary>
	/// Walking speed captured in Start. Sprint stop, grab release and ResetStamina copy it back
	/// into WalkSpeed to leave sprint speed.
	/// </summary>
	private float StoreRunSpeed;

	/// <summary>
	/// Live distance to LockedObject during an electric dash, compared on each physics step against
	/// a radius chosen from StarDistance.
	/// </summary>
	private float ElectricObjDistance=0;
	
	public bool m_Jumping;
	public float JumpForce = 5;
	public bool m_IsGrounded;
	float runtime = 0;

	/// <summary>
	/// Current forward speed used by PlayerMovement; starting a sprint replaces it with SprintSpeed
	/// until a reset restores StoreRunSpeed.
	/// </summary>
	public float WalkSpeed = 3;
	public float SprintSpeed = 3;

	public bool isSleeping = false;
	/// <summary>
	/// False from the Sleep button until ResetWakeup. While false, FixedUpdate stops before reading
	/// any input.
	/// </summary>
	public bool isWakeUp = true;
	/// <summary>
	/// Also set by the Roar button as a 3-second busy flag, so roaring blocks movement the same way
	/// peeing does.
	/// </summary>
	public bool isPee = false;
	public bool isMate = false;
	public bool isResting;

	public bool isElectricAttack = false;
	/// <summary>
	/// True while carrying an object; the Grab button toggles it and ShowRunEffect keeps the run
	/// effect hidden while it holds.
	/// </summary>
	public bool isGrabed = false;
	
	/// <summary>
	/// Target of the current power or electric attack; the attack reset methods clear it once the
	/// blow lands.
	/// </summary>
	public GameObject LockedObject;	
	/// <summary>
	/// True from ElectricAttackOnSelectedTarget until the dash comes close enough to trigger the
	/// jump.
	/// </summary>
	bool measureDistance;
	/// <summary>
	/// Makes the tutorial joystick event log only once for this instance.
	/// </summary>
	bool FirstTimeMove;
	
	public bool eating = false;
	bool drinking = false;
	/// <summary>
	/// Shared by eating and drinking: each starts at 0 with a maximum of 2 for eating and 1 for
	/// drinking, and the button fill shows CurrentEatUnits / maxEatUnits.
	/// </summary>
	public float CurrentEatUnits = 0f;
	public float maxEatUnits = 0f;
	
	/// <summary>
	/// True only for the unit the player controls; partners keep it false and FixedUpdate returns
	/// before reading input for them.
	/// </summary>
	public bool isActive;	
	public bool isAIActive;	
	/// <summary>
	/// Toggled by the ElectricAttack button; it is true while the target markers are on screen.
	/// </summary>
	public bool activeElectricAttack;
	/// <summary>
	/// Blocks movement in FixedUpdate. ResetAttack clears it 0.1 s after a hit, and the
	/// special-attack resets clear it as well.
	/// </summary>
	bool isAttacking;

	Rigidbody PlayerRigidbody;		
	CapsuleCollider m_Capsule;			// A reference to the main capsule collider of the character.

	Vector3 PlayerPosition;
	Vector3 m_GroundContactNormal;

	public float stickToGroundHelperDistance = 0.5f;
	public float groundCheckDistance = 0.01f;
	
	GameObject RunEffect;
	GameObject FootEffect;
	public bool canRun = true; 
	/// <summary>
	/// True while sprinting or dashing. smoothTransition widens the camera field of view toward 80
	/// while it is true and narrows it back toward 70 when false.
	/// </summary>
	bool down=false;
	
	/// <summary>
	/// Joystick input: x is the horizontal axis and y the vertical one. y drives forward speed,
	/// stamina drain and the rest timer.
	/// </summary>
	Vector2 _Move;


	/// <summary>
	/// True while a sprint is draining stamina. The Sprint button sets it, and ResetStamina or
	/// stopping the sprint clears it.
	/// </summary>
	bool staminaRecord = false; 

	
	/// <summary>
	/// Seconds between stamina steps, taken from Constants.StaminaDescreaseLevel for the current
	/// level. startTime is the one timer shared by the stamina, eating and drinking steps.
	/// </summary>
	float delay;	
	float currentTime;
	float startTime;

	LevelManager levelManager;

	float offset;
	/// <summary>
	/// Distance to the target when the electric attack starts; it chooses how close the dash must
	/// get before the jump.
	/// </summary>
	float StarDistance;
	int ClawNumber;
	float eatStartTime;
	float eatCurrentTime;
	/// <summary>
	/// The path is recalculated once every second of accumulated elapsed time during an electric
	/// dash.
	/// </summary>
	NavMeshPath path;
	float elapsed;
		
	#endregion

	#region Health
	public PlayerHealthSystem PlayerHealth;
	#endregion
	#region PlayerStatSystem
	PlayerStatsSystem PlayerStats;
	#endregion
	#region player System
	PlayerCollisionSystem _collisionSystem;
	#endregion


	#region Player Partner AI
	/// <summary>
	/// Partner behavior tree; this code writes its Self, MainPlayer and EnemyTarget variables.
	/// </summary>
	public BehaviorTree PartnerAI;
	#endregion

	#region Enemy AI
	/// <summary>
	/// Switched off when this unit becomes the target of an electric attack.
	/// </summary>
	public BehaviorTree EnemeyAI;
	#endregion

	#region Clan
	public GameObject addToClan;
	#endregion

	#region tutorial
	
	public GameObject TutorialArrow;
	
	#endregion

	#region LiveData
	public string DataKey;
	/// <summary>
	/// Pipe-separated record read by SetData, in the order key|name|gender|(x,y,z)|hex color.
	/// </summary>
	public string Data;
	
	public string Name;	
	public GameObject fur;
	public GameObject DragPoint;
	string Gender;
	Vector3 StartPosition;
	string TintColor;
	
	
	
	
	
	#endregion


	public PhotonView photonView;

	/// <summary>
	/// true shows the fur and scales the unit to 1.2; every caller here passes !isFemale, so males
	/// get the fur and the larger size.
	/// </summary>
	public void SetMaleFemale(bool gender){
		fur.SetActive(gender);
		if(gender){
			transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		}else{
			transform.localScale = Vector3.one;
		}
	}

	public string GetGender(){
		return Gender;
	}

	/// <summary>
	/// Fetches photonView before Start, because Start and FixedUpdate read isMine in online mode.
	/// </summary>
	void Awake(){
		count = 0;
		photonView = GetComponent<PhotonView>();
	}
	/// <summary>
	/// Public so AddToClan and JoinClanAgain can run it again after clearing IsEnemy. Online, it
	/// stops unless this client owns the unit; enemies stop in both modes, so they never reach the
	/// setup below.
	/// </summary>
	public void Start () {
		if (GameManager.currentMode == GameManager.GameMode.ONLINE) {
			if (IsEnemy || !photonView.isMine) {
				return;
			}
		} 

		if(IsEnemy){
			return;
		}
		_collisionSystem = GetComponent<PlayerCollisionSystem>();
		PlayerStats = GetComponent<PlayerStatsSystem>();
		levelManager = GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>();
		levelManager.GetComponent<PlyerSaveData>().SetPride();
		
		// The run effect is parented to this unit and hidden until ShowRunEffect sees forward
		// input above 0.5.
		RunEffect = (GameObject)Instantiate(Resources.Load("Effects/RunEffect"), transform.position, new Quaternion(180,0,0,1));
		RunEffect.transform.parent = gameObject.transform;
		RunEffect.SetActive(false);


		// The foot effect is optional; every use of FootEffect checks it first.
		if(gameObject.transform.FindChild("foot"))
		{
			FootEffect = gameObject.transform.FindChild("foot").gameObject;
		} 
		

		#region tutorial
		if(!UserPrefs.IsTutorialFinished && GameManager.currentMode == GameManager.GameMode.OFFLINE)
			TutorialArrow.SetActive(true);
		else if(TutorialArrow) TutorialArrow.SetActive(false);
		#endregion
		CharactorAnimator = GetComponent<Animator>();
		// Takes the first capsule collider when the object has several.
		m_Capsule = GetComponents<CapsuleCollider>()[0];						
		PlayerRigidbody = GetComponent<Rigidbody>();		
		CameraSmoothFollow = Camera.main.GetComponent<SmoothFollow>();

		setSpeed(speed);
		setHealth(Health);
		
		// Damage is Constants.PlayerMakeDamage plus dexterity − 4: dexterity 4 gives the base
		// value, and 7 gives base + 3.
		setDamageAmount(Constants.PlayerMakeDamage + (UserPrefs.dexterity - 4));
		
		RunSpeed = Constants.PlayerRunSpeed + (UserPrefs.Agility - 4);
		
		PlayerPosition = transform.position;
		
		
		// Records the walking speed before any sprint can change WalkSpeed.
		StoreRunSpeed = WalkSpeed;
		runtime = 2;


		// delay is read by index, so UserPrefs.CurrentLevel must be within the bounds of
		// StaminaDescreaseLevel.
		delay = Constants.StaminaDescreaseLevel[UserPrefs.CurrentLevel];
		
		isSleeping = false;
		isMate = false;		
		isPee = false;
		isWakeUp = true;
		
		// A partner points its behavior tree at itself and at the Player-tagged leader, while the
		// leader turns on its NavMeshObstacle instead.
		if (!isActive) {
						PartnerAI.SetVariableValue ("Self", gameObject);
						PartnerAI.SetVariableValue ("MainPlayer", GameObject.FindWithTag ("Player"));
		} else {
			GetComponent<NavMeshObstacle>().enabled = true;
		}
		
		
		SetMaleFemale(!isFemale);


		if (GameManager.currentMode == GameManager.GameMode.ONLINE || UserPrefs.IsTutorialFinished)
						PlayerStats.setActivePlayerAtTop ();

		// The health bar is linked 0.1 s later through setHelathForAll instead of during Start.
		Invoke("setHelathForAll" , 0.1f);

	}
	/// <summary>
	/// Splits Data on '|'. For example, "k1|Ash|M|(1, 2, 3)|FF8800" gives key k1, name Ash, gender
	/// M, a start position through getVector3 and a tint string. At least five fields are needed.
	/// </summary>
	public void SetData(){
		string[] ts = Data.Split(new char[]{'|'});
		DataKey = ts[0];
		Name = ts[1];
		Gender = ts[2];
		StartPosition = getVector3(ts[3]);
		TintColor = ts[4];
		
		gameObject.name = Name;
		// "F" is tested after "M", so a gender value containing both letters ends up female.
		if(Gender.Contains("M")) isFemale = false;
		if(Gender.Contains("F")) isFemale = true;
		// The saved position is applied only offline.
		if(GameManager.currentMode == GameManager.GameMode.OFFLINE)
			gameObject.transform.position = StartPosition;
		
		Color tempColor = new Color();
		// The tint is applied only when the string parses as a hex color; otherwise the material
		// keeps its color.
		if(Color.TryParseHexString(TintColor, out tempColor))
			gameObject.transform.FindChild("wolf_Wolf_polySurface1").GetComponentInChildren<SkinnedMeshRenderer>().material.color = tempColor;
		
		SetMaleFemale(!isFemale);
	}
	/// <summary>
	/// Derives Gender from isFemale, then stores the key, name, gender, current position and body
	/// tint; the store happens only offline.
	/// </summary>
	public void SaveData(){
		// A missing key becomes the object's name plus a new unique number.
		if(DataKey == null)	DataKey = gameObject.name + System.Guid.NewGuid().ToString("N");
		if(isFemale){
			Gender = "F";
		}else{
			Gender = "M";
		}
		
		if(GameManager.currentMode == GameManager.GameMode.OFFLINE) 
			GameObject.FindWithTag("LevelManager")
			.GetComponent<PlyerSaveData>()
			.SaveUnit(DataKey, Name,Gender, transform.position,gameObject.transform.FindChild("wolf_Wolf_polySurface1").GetComponentInChildren<SkinnedMeshRenderer>().material.color.ToHexStringRGB());
		
		// Re-applies fur and scale for the current gender.
		SetMaleFemale(!isFemale);
	}
	
	public void RemoveData(){
		GameObject.FindWithTag("LevelManager").GetComponent<PlyerSaveData>().RemoveUnit(DataKey);
	}
	
	/// <summary>
	/// Drops the first and last characters (the parentheses) and splits the rest on commas: "(1.5,
	/// 2, -3)" becomes 1.5, 2 and -3. float.Parse accepts the leading spaces left after each comma.
	/// </summary>
	public Vector3 getVector3(string rString){
		string[] temp = rString.Substring(1, rString.Length-2).Split(new char[]{','});
		float x = float.Parse(temp[0]);
		float y = float.Parse(temp[1]);
		float z = float.Parse(temp[2]);
		return new Vector3(x, y, z);
	}
	/// <summary>
	/// Points the partner's tree at this object and at whatever is now tagged Player. This only
	/// happens while PartnerAI is enabled.
	/// </summary>
	public void StartCallWhenPlayerChange () {
		if(PartnerAI.enabled){
			PartnerAI.SetVariableValue("Self",gameObject);
			PartnerAI.SetVariableValue("MainPlayer",GameObject.FindWithTag("Player"));
			PlayerRigidbody= GetComponent<Rigidbody>();
			_collisionSystem = GetComponent<PlayerCollisionSystem>();
		}
	}
	
	/// <summary>
	/// Links the stats component's health handler and shows current health against the maximum
	/// Health.
	/// </summary>
	void setHelathForAll (){
		PlayerHealth = PlayerStats.PlayerStatsHandler;
		PlayerHealth.setHealth(getHealth (),Health);
	}

	/// <summary>
	/// Order of each physics step: the online ownership gate, the online kill report, the early
	/// returns, the electric dash, ground and eat/drink progress, the busy gate, stamina, attack
	/// key, input, movement, camera field of view, and the rest timer.
	/// </summary>
	void FixedUpdate () {

		if (GameManager.currentMode == GameManager.GameMode.ONLINE) {
			
			
			if (IsEnemy || !photonView.isMine) {
				return;
			}
		} 


		// Online only. count keeps the kill message, the XP and the quest report to one per
		// kill, even though the dead target stays targeted for many frames; each blow on a
		// living target starts the count again.
		if(GameManager.currentMode == GameManager.GameMode.ONLINE && _collisionSystem.TargetObject){
			if(_collisionSystem.TargetObject.GetComponent<Charactor>().IsDeath && count == 0 && _collisionSystem.TargetObject.tag != "Meat")
			{
				GameObject.Find("PlayerList").GetComponent<PlayersInfo>().KillMessage(_collisionSystem.TargetObject.name);
			levelManager.IncreaseInXp(Constants.XpKillAnimal);
			_collisionSystem.TargetObject.GetComponent<Charactor>().QuestKillDataSend();
				count++;
			}
		}

		if (IsEnemy) {
			return;
		} 

		// Partners stop here; only the controlled unit goes on to movement.
		if(!isActive){
			return; 
		}

		if(IsDeath){ 
			return;
		}
		
		// During an electric dash the agent is re-aimed at LockedObject on each step. The jump
		// radius depends on the starting distance: over 80 gives 25, over 30 up to 80 gives 18,
		// and 30 or less gives 9. For example, a dash from 50 units jumps once under 18. Until the
		// last radius fires, the final else returns, so movement and input are skipped for the
		// whole dash.
		if(isElectricAttack && measureDistance){
			CalculateElectricAttackPath(LockedObject.transform);
			// A parented target is measured at its world position too, the same way as in
			// ElectricAttackOnSelectedTarget, so both distances are measured alike.
			ElectricObjDistance = Vector3.Distance(transform.position,LockedObject.transform.position);
			GetComponent<NavMeshAgent>().SetDestination(LockedObject.transform.position);
			
			if(StarDistance > 80f && ElectricObjDistance < 25f)
			{
				measureDistance = false;
				ElectricJumpEffect();
			}
			
			if(StarDistance <=80f && StarDistance > 30f && ElectricObjDistance < 18f)
			{
				measureDistance = false;
				ElectricJumpEffect(); 
			}
			 
			
			if(StarDistance <= 30f && ElectricObjDistance <9f)
			{
				measureDistance = false;
				ElectricJumpEffect(); 
			}
			else
			{
				return;
			}
			
		}
		
		// Eating and drinking are advanced before the busy gate below, so a running meal keeps
		// filling while movement is halted.
		GroundCheck();
		EatingProgress();	
		DrinkingProgress();
		
		if (!isWakeUp || isSleeping || isPee || isMate || drinking ||  eating || _collisionSystem.ishitRagdoll) {
			return;	
		}
		
		if(isAttacking){
			return;
		}



		// Stamina drains only while a sprint is recorded and the stick is pushed forward.
		if(staminaRecord && _Move.y > 0 )
		DescreasePlayerStamina();
				
		// Empty stamina ends the sprint through ResetStamina.
		if(PlayerStats.getCurrentStamina()<=0) ResetStamina();
		
		
		// Holding Space calls AttackButtonPress on every physics step.
		if(Input.GetKey(KeyCode.Space))
		{
			AttackButtonPress();
		}

		// While resting, the horizontal axis is not read and keeps its last value. The vertical
		// axis is always read, so forward input can end the rest.
		if(!isResting)
			_Move.x = CrossPlatformInputManager.GetAxis("Horizontal");
		_Move.y = CrossPlatformInputManager.GetAxis("Vertical");

		#region Tutotial
		if(!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber ==0 && GameManager.currentMode == GameManager.GameMode.OFFLINE) {
			if(_Move.y >0.3f)  GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().NextState();
		}
		#endregion
		if(isActive && !IsDeath && !isResting){
			PlayerMovement(_Move);
		}
		smoothTransition();
		
		// Any busy state cancels the rest timer and leaves rest mode 0.1 s later.
		if(isPee ||  _collisionSystem.isSwim || isMate || IsDeath || eating || isAttacking || _collisionSystem.TargetObject != null)
		{
			CancelInvoke("GoToRestMode");
			if(isResting && !IsInvoking("ResetResting"))
				Invoke("ResetResting",0.1f);
		}
		
		// This condition is true when not sprinting or when standing still, so stamina regains
		// unless the unit is sprinting with forward or backward input.
		if((_collisionSystem.isSprint && _Move.y == 0) || !_collisionSystem.isSprint)
			IncreasePlayerStamina();
		
		// Standing still for 10 s calls GoToRestMode. The IsInvoking check keeps only one pending
		// timer, so it is not restarted on every step. Any vertical input cancels the timer and
		// ends rest mode.
		if(_Move.y == 0)
		{
			if(!isResting && !isPee && !_collisionSystem.isSwim && !isMate && !IsDeath && !eating && !isAttacking && _collisionSystem.TargetObject == null && !IsInvoking("GoToRestMode"))
				Invoke("GoToRestMode",10);
		}else{
			CancelInvoke("GoToRestMode");
			if(isResting && !IsInvoking("ResetResting"))
				Invoke("ResetResting",0.1f);
		}

	}

	/// <summary>
	/// Ends a sprint: clears the sprint and drain flags, restores walking speed, lets the field of
	/// view narrow and resets the button sprite.
	/// </summary>
	public void ResetStamina(){
		_collisionSystem.isSprint = false;
		staminaRecord = false;
		WalkSpeed = StoreRunSpeed;
		down = false;
		SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Sprint", "sprint-up");
	}
	
	/// <summary>
	/// Moves the field of view 20 degrees per second of step time, so going from 70 to 80 takes
	/// about 0.5 s. The cameras named skyCam and GroundCam get the main value plus or minus one
	/// more step. Both must exist in the scene.
	/// </summary>
	void smoothTransition(){
		if(down && Camera.main.fieldOfView <=80){
			Camera.main.fieldOfView += Time.deltaTime*20;
			GameObject.Find("skyCam").GetComponent<Camera>().fieldOfView = Camera.main.fieldOfView + Time.deltaTime*20;
			GameObject.Find("GroundCam").GetComponent<Camera>().fieldOfView = Camera.main.fieldOfView + Time.deltaTime*20;
		}
		if(!down && Camera.main.fieldOfView >70){
			Camera.main.fieldOfView -= Time.deltaTime*20;
			GameObject.Find("skyCam").GetComponent<Camera>().fieldOfView = Camera.main.fieldOfView - Time.deltaTime*20;
			GameObject.Find("GroundCam").GetComponent<Camera>().fieldOfView = Camera.main.fieldOfView - Time.deltaTime*20;
		}
	}

	/// <summary>
	/// Moves the unit a 3 × deltaTime fraction of the way toward a point 40 units further along
	/// world z.
	/// </summary>
	void JumpForword(){
		var playerpos = transform.position;
		playerpos.z+=40f;
		transform.position = Vector3.Lerp(transform.position,playerpos,3f*Time.deltaTime);
	}
	
	/// <summary>
	/// Drifts the orbit angle back toward zero at 25 degrees per second while moving forward, and
	/// stops at zero.
	/// </summary>
	void ResetCameraRotationOnMove(){
		if(CameraSmoothFollow.RotationY > 0){ 
			CameraSmoothFollow.RotationY = Mathf.Clamp(CameraSmoothFollow.RotationY - 25 * Time.deltaTime, 0, CameraSmoothFollow.RotationY);
		}
		else if(CameraSmoothFollow.RotationY < 0){
			CameraSmoothFollow.RotationY = Mathf.Clamp(CameraSmoothFollow.RotationY + 25 * Time.deltaTime, CameraSmoothFollow.RotationY, 0);
		}

		else if(CameraSmoothFollow.RotationY < 1 && CameraSmoothFollow.RotationY > -1){
			CameraSmoothFollow.RotationY = 0;
		}
	}

	/// <summary>
	/// Checks again when the timer fires, since input or an attack may have started during the 10 s
	/// wait.
	/// </summary>
	void GoToRestMode (){
		if(_Move.y == 0 && !isAttacking){
			isResting = true;
			if(FlyEffect) FlyEffect.SetActive(true);

			PlayAnimation("Rest");
		}
	}

	void ResetHit(){
		SingletonForScripts<UIReferenceManager>.Instance.HideButton("BloodSplash");

	}

	void ResetAttack(){
		isAttacking = false;
	}

	/// <summary>
	/// Sleep sequence: the Sleep button waits 2 s, then this puts partners to sleep and starts time
	/// travel. EndTimeTravel follows 6 s later and ResetWakeup 1 s after that, so the unit is back
	/// in play about 9 s after the press.
	/// </summary>
	void StartTimeTravel(){
	
		foreach(GameObject player in GameObject.FindGameObjectsWithTag("PlayerPartner"))
		{
			player.GetComponent<Controller>().SleepPlayerPartner(true);
		}
		SingletonForScripts<GameManager>.Instance.Start_TimeTravel();
		Invoke("EndTimeTravel" , 6f);
	}
	
	
	void EndTimeTravel(){
		levelManager.IncreaseInXp(Constants.XpSleep);

		Invoke("ResetWakeup" , 1);
		PlayAnimation("Wakeup");
	}

	void ResetWakeup(){
		isWakeUp = true;
		SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
		SingletonForScripts<UIReferenceManager>.Instance.HideButton("Sleep");

		foreach(GameObject player in GameObject.FindGameObjectsWithTag("PlayerPartner"))
		{
			player.GetComponent<Controller>().SleepPlayerPartner(false);
		}
	}

	/// <summary>
	/// Ends eating: advances tutorial step 4 in offline tutorial play, hides the Store button and
	/// clears the eating flag.
	/// </summary>
	void ResetEating()
	{
		#region tutorial
		if(!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber ==4  && GameManager.currentMode == GameManager.GameMode.OFFLINE) {
			
			
			GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().NextState();
		}
		#endregion

		SingletonForScripts<UIReferenceManager>.Instance.HideButton("Store");		
		eating = false;
	}

	/// <summary>
	/// Awards 25 XP when thirst was below half its maximum and 2 XP otherwise, then adds 9 thirst.
	/// For example, with a maximum of 100 and 40 current, the reward is 25.
	/// </summary>
	void ResetDrinking()
	{
		if(PlayerStats.CurrentThirst < PlayerStats.MaxThirst * 2f/4f)
		{
			levelManager.IncreaseInXp(25f);
		}
		else
		{
		levelManager.IncreaseInXp(2f);
	}


		PlayerStats.IncreaseInThirst(9f);
		#region tutorial
		if(!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber ==2 && GameManager.currentMode == GameManager.GameMode.OFFLINE) {
			
			
			SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Drink").transform.GetChild(0).gameObject.SetActive(false);
		}
		#endregion
		#region tutorial
		// During tutorial step 2 the tutorial advances in place of the Water quest check.
		if(!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber ==2 && GameManager.currentMode == GameManager.GameMode.OFFLINE) {
			
			GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().NextState();
		}
		else{
		SingletonForScripts<QuestManager>.Instance.TaskQuestCheck("Water");
	}
		#endregion
		drinking = false;
	}

	void Startpee(){
		PeeEffect.SetActive(true);
	}

	/// <summary>
	/// Clears the busy flag that the Roar button borrows.
	/// </summary>
	void ResetRoar()
	{
		isPee = false;
	}

	/// <summary>
	/// Marking an area awards XP and swaps the Pee button for the Sleep button.
	/// </summary>
	void ResetPee(){	
		levelManager.IncreaseInXp(Constants.XpMarkArea);
		SingletonForScripts<UIReferenceManager>.Instance.HideButton("Pee");
		SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Sleep");
		PeeEffect.SetActive(false);
		isPee = false;
	}
	
	/// <summary>
	/// Runs only when MateEffect is assigned. It gives the mate back its AI, collider and physics,
	/// then restores the HUD and the camera distance.
	/// </summary>
	void ResetMate(){
		if(MateEffect)
		{
			isMate = false;
			_collisionSystem.MateObject.GetComponent<Controller>().PartnerAI.enabled = true;
			_collisionSystem.MateObject.GetComponent<CapsuleCollider>().enabled = true;
			_collisionSystem.MateObject.GetComponent<Rigidbody>().isKinematic = false;
			
			MateEffect.SetActive(false);
			
			SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
			
			
			Camera.main.GetComponent<SmoothFollow>().RotationY = 0f;
			Camera.main.GetComponent<SmoothFollow>().distance = 8f;
		}	
	}
	
	void ResetResting(){
		if(FlyEffect) FlyEffect.SetActive(false);
		isResting = false;
	}
				 
	
	/// <summary>
	/// Forward speed by input y with WalkSpeed 3: y below 0.5 moves at 3 × y; 0.5 or more moves at
	/// 1.3 × 3 × y (3.9 at full stick); sneaking or swimming moves at 3 × y / 1.6 (1.875 at full
	/// stick). Backward input while sneaking moves at |y| / 2 of the speed, and any other case
	/// moves backward at |y| / 6, which is zero when y is 0.
	/// </summary>
	void PlayerMovement(Vector2 Direction){
		PlayerPosition = transform.position;
		PlayerPosition.y -= 10;
		
		ShowRunEffect(Direction.y);
		
		// Forward input turns off touch camera control and lets the orbit angle drift back behind
		// the unit.
		if(Direction.y>0)
		{			
			if(_collisionSystem.isSwim){
				SingletonForScripts<SoundManager>.Instance.playAnimalSound("Water");
			}
			else {
				SingletonForScripts<SoundManager>.Instance.playAnimalSound("Run");
			}
			
			Camera.main.GetComponent<TouchCamera>().enabled =false;
			ResetCameraRotationOnMove();
			
			if(!FirstTimeMove && !UserPrefs.IsTutorialFinished)
			{	
				FirstTimeMove = true;
				SingletonForScripts<GAManager>.Instance.LogDesignEvent("Tutorial:JoystickMove");
			}

		}
		else{
			
			Camera.main.GetComponent<TouchCamera>().enabled =true;
			SingletonForScripts<SoundManager>.Instance.playAnimalSound("Stop");
		}
		
		
		
		
		if(Direction.y>0 && Direction.y < 0.5f){
			PlayerRigidbody.MovePosition(transform.position + transform.forward*Time.deltaTime*WalkSpeed*Mathf.Abs(Direction.y));
		}

		else if(Direction.y >= 0.5f && !_collisionSystem.isSneak && !_collisionSystem.isSwim){
			
			PlayerRigidbody.MovePosition(transform.position + transform.forward*Time.deltaTime*WalkSpeed*Mathf.Abs(Direction.y*1.3f));
		}
		else if(Direction.y >= 0.5f && _collisionSystem.isSneak || Direction.y >= 0.5f &&  _collisionSystem.isSwim){
			PlayerRigidbody.MovePosition(transform.position + transform.forward*Time.deltaTime*WalkSpeed*Mathf.Abs(Direction.y/1.6f));
		}
		else if(Direction.y < 0 &&  _collisionSystem.isSneak){
			PlayerRigidbody.MovePosition(transform.position + -transform.forward*Time.deltaTime*WalkSpeed*Mathf.Abs(Direction.y/2f));
		}
		else{
			PlayerRigidbody.MovePosition(transform.position + -transform.forward*Time.deltaTime*WalkSpeed*Mathf.Abs(Direction.y/6f));
		}
		// Turning, the animation and the ground snap run after each move, including the zero-input
		// case.
		PlayerRotation();
		PlayAnimationWalk(Direction.y);
		StickToGroundHelper();
	}
	
	
	/// <summary>
	/// Turns the foot particles to match the unit's yaw, converted to radians, while it moves
	/// forward.
	/// </summary>
	void ShowRunEffect(float value){

		if(RunEffect == null) return;
		
		if(FootEffect)
			offset = transform.eulerAngles.y - FootEffect.GetComponent<ParticleSystem>().startRotation*Mathf.Rad2Deg;
		
		if(FootEffect){
			if(value > 0)
			{
				FootEffect.SetActive(true);
				FootEffect.GetComponent<ParticleSystem>().startRotation = (transform.eulerAngles.y)*Mathf.Deg2Rad;
				FootEffect.transform.GetChild(0).GetComponent<ParticleSystem>().startRotation = (transform.eulerAngles.y)*Mathf.Deg2Rad;
				
			}else{
				FootEffect.SetActive(false);
			}
		}
		if(value > 0.5f && !isGrabed)
		{
			RunEffect.SetActive(true);
		}else{
			RunEffect.SetActive(false);
		}
	}
	
	/// <summary>
	/// Clears vertical velocity before the impulse, so the jump height does not depend on how fast
	/// the unit was falling.
	/// </summary>
	void PlayerJump(){ 
		PlayerRigidbody.drag = 0;
		
		PlayerRigidbody.velocity = new Vector3(PlayerRigidbody.velocity.x, 0f, PlayerRigidbody.velocity.z);
		PlayerRigidbody.AddForce(new Vector3(0f, JumpForce, 0f), ForceMode.Impulse);
	}
	
	/// <summary>
	/// If the 1-unit line downward hits anything, vertical velocity becomes −5 to keep the unit
	/// pressed onto slopes and steps.
	/// </summary>
	void StickToGroundHelper(){
		RaycastHit hitInfo;
		
		if (Physics.Linecast(transform.position,
		                     new Vector3(transform.position.x, transform.position.y - 1, transform.position.z), out hitInfo))
		{
			PlayerRigidbody. velocity = new Vector3(PlayerRigidbody.velocity.x, -5f, PlayerRigidbody.velocity.z);
		}
	}
	
	
	private void GroundCheck()
	{
		StickToGroundHelper();
	}
	
	/// <summary>
	/// Turns at 70 degrees per second at full stick. It reads the horizontal axis directly rather
	/// than _Move.x.
	/// </summary>
	void PlayerRotation(){
		
		transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x , transform.rotation.eulerAngles.y  + 70 * Time.deltaTime * CrossPlatformInputManager.GetAxis("Horizontal"), transform.rotation.eulerAngles.z);
	}
	
	/// <summary>
	/// Walk is capped at 0.5 unless sprinting. Sneak is ±0.5 or 0 by direction while sneaking, 1
	/// while swimming and 0 otherwise.
	/// </summary>
	public void PlayAnimationWalk(float value){
		if(_collisionSystem.isSprint)
		{
			CharactorAnimator.SetFloat("Walk", value);
		}
		else if(!_collisionSystem.isSprint)
		{
			if(value > 0.5f)
				CharactorAnimator.SetFloat("Walk", 0.5f);
			else{
				CharactorAnimator.SetFloat("Walk", value);
			}
		}
		if(_collisionSystem.isSneak)
		{
			if(value > 0) CharactorAnimator.SetFloat("Sneak", 0.5f);
			else if(value < 0) CharactorAnimator.SetFloat("Sneak", -0.5f);
			else if(value == 0)CharactorAnimator.SetFloat("Sneak", 0f);
		}else if(_collisionSystem.isSwim){
			CharactorAnimator.SetFloat("Sneak", 1f);
		}else{
			CharactorAnimator.SetFloat("Sneak", 0f);
		}
		
		PlayWaterEffect(value);
	}
	
	/// <summary>
	/// Shows the WaterEffect child only while moving forward with canDrink set; units without that
	/// child skip this.
	/// </summary>
	void PlayWaterEffect(float value) {
		if (!gameObject.transform.FindChild("WaterEffect")) {
			return;	
		}
		
		if (value > 0 && _collisionSystem.canDrink) {
			gameObject.transform.FindChild("WaterEffect").gameObject.SetActive(true);	
		} else {
			gameObject.transform.FindChild("WaterEffect").gameObject.SetActive(false);	
		}
		
	}
	
	/// <summary>
	/// Offline the target takes damage directly; online it goes through an RPC and count is reset
	/// so FixedUpdate can report a kill. Damage applies only while isAttacking is set and the
	/// target is alive, and ResetAttack runs 0.1 s later.
	/// </summary>
	public void Attack(float damageAmount){
		
		if(SingletonForScripts<QualitySetting>.Instance.Blood){		
			GameObject Temp = (GameObject)Instantiate(Resources.Load("Effects/Blood"), transform.FindChild("BloodPoint").position , Quaternion.identity);
			Temp.transform.parent = _collisionSystem.TargetObject.transform;
		}
		
		if(_collisionSystem.TargetObject){

			if(isAttacking && !_collisionSystem.TargetObject.GetComponent<Charactor>().IsDeath && GameManager.currentMode == GameManager.GameMode.OFFLINE){
								_collisionSystem.TargetObject.GetComponent<Charactor>().gethit(damageAmount);
			}else if(isAttacking && !_collisionSystem.TargetObject.GetComponent<Charactor>().IsDeath && GameManager.currentMode == GameManager.GameMode.ONLINE){
				count = 0;
				_collisionSystem.TargetObject.GetComponent<Charactor>().CallGetHitRpc(damageAmount);
			}
				Invoke ("ResetAttack" , 0.1f);
		}
	}
	

	
	/// <summary>
	/// Online, only the owning client applies damage. Offline, the second block does the same and
	/// also records the clan death. An enemy takes the hit as any other animal does.
	/// </summary>
	public  void gethit(float amount){
		if(IsEnemy){
			base.gethit(amount);
			return;
		}
		
		if(GameManager.currentMode == GameManager.GameMode.ONLINE && photonView.isMine){
					if(SingletonForScripts<QualitySetting>.Instance.Blood){		
						GameObject Temp = (GameObject)Instantiate(Resources.Load("Effects/Blood"), transform.position , Quaternion.identity);
						Temp.transform.parent = gameObject.transform;	
						SingletonForScripts<UIReferenceManager>.Instance.ShowButton("BloodSplash");
			}
			
			ResetResting();
			// Current health drops by the amount, and the bar shows it against the maximum Health.
			setHealth(getHealth() - amount);
			PlayerHealth.setHealth(getHealth (),Health);
			Invoke ("ResetHit" , 0.5f);
			
			
			if(getHealth() <= 0){
				IsDeath = true;
				SingletonForScripts<SoundManager>.Instance.playAnimalSound("Roar");
				PlayAnimation("Death");
				gameObject.tag = "deadPlayer";
				
				if(GameManager.currentMode == GameManager.GameMode.ONLINE)
					Invoke("ReviveDelay" ,4);
			}
		}
		
		
		if(GameManager.currentMode == GameManager.GameMode.OFFLINE){
		
		if(SingletonForScripts<QualitySetting>.Instance.Blood){		
			GameObject Temp = (GameObject)Instantiate(Resources.Load("Effects/Blood"), transform.position , Quaternion.identity);
			Temp.transform.parent = gameObject.transform;	
			SingletonForScripts<UIReferenceManager>.Instance.ShowButton("BloodSplash");
		}
		
		ResetResting();
		setHealth(getHealth() - amount);
		PlayerHealth.setHealth(getHealth (),Health);
		Invoke ("ResetHit" , 0.5f);
		
		
		if(getHealth() <= 0){
			IsDeath = true;
			SingletonForScripts<SoundManager>.Instance.playAnimalSound("Roar");
			PlayAnimation("Death");
			gameObject.tag = "deadPlayer";
			
			if(GameManager.currentMode == GameManager.GameMode.ONLINE)
				Invoke("ReviveDelay" ,4);
			
			// The member's record with this DataKey is removed and a new one with the death flags
			// is appended, then the lead may pass to a partner.
			if(GameManager.currentMode == GameManager.GameMode.OFFLINE)
			{
				for(int i=0;i<UserPrefs.ClanMemberStat.Count;i++)
				{
					if(UserPrefs.ClanMemberStat[i].MemberID == DataKey)
					{
					UserPrefs.ClanMemberStat.RemoveAt(i);
						UserPrefs.ClanMemberStat.Add(new ClanMemberStat(false,false,false, true, DataKey));
						break;
					}
				}
                setOtherLeader();
			}
		}
	}
	}
	
		/// <summary>
		/// currentTime is measured from the shared startTime. TimeChange returns 0.1 at most once
		/// per delay seconds, so with a delay of 0.5 about 0.1 stamina is lost every half second of
		/// sprinting.
		/// </summary>
		public void DescreasePlayerStamina(){
		currentTime = Time.time - startTime;
		if(PlayerStats.getCurrentStamina() >0){
			PlayerStats.DescreaseInSpeedStamina(TimeChange(delay));
		}
	}	
	
	/// <summary>
	/// Same timer as the drain, but each elapsed delay returns 0.2.
	/// </summary>
	public void IncreasePlayerStamina(){
		currentTime = Time.time - startTime;
		
		PlayerStats.IncreaseInSpeedStamina(TimeChangeIncrease(delay));
	}
	
	/// <summary>
	/// Returns the step and restarts the timer once more than _delay seconds have passed; otherwise
	/// it returns 0.
	/// </summary>
	public float TimeChange(float _delay){
		if (currentTime>_delay)
		{
			currentTime = 0;
			
			startTime = Time.time;
			return 0.1f; 
		}
		return 0; 
	}
	
	public float TimeChangeIncrease(float _delay){
		if (currentTime>_delay)
		{
			currentTime = 0;
			
			startTime = Time.time;
			return 0.2f;  
		}
		return 0; 
		
	}
	
	/// <summary>
	/// Receives the current sneak value and stores its negation.
	/// </summary>
	void SneakToggal(bool currentSneak){
		
		_collisionSystem.isSneak = !currentSneak;
	}
	
	void SleepToggal(){
		isSleeping = !isSleeping;
	}
	
	/// <summary>
	/// Each branch is tested on its own with Contains, so a source holding several names runs every
	/// matching branch in the order below.
	/// </summary>
	public void UIButtonPress(string source){
		if(source.Contains("Sneak"))
		{
			SneakToggal(_collisionSystem.isSneak);
		}
		
		// The hit lands 0.5 s later in PounceAttack, after the jump animation has started.
		if(source.Contains("JumpAttack"))
		{
			SingletonForScripts<SoundManager>.Instance.playAnimalSound("Attack");
			if(PuchEffect) PuchEffect.SetActive(true);
			if(PuchEffect2) PuchEffect2.SetActive(true);
			Invoke("PounceAttack", 0.5f);
			PlayAnimation("JumpAttack");
			
		}					 
		
		// Acts on only the first Enemy or EnemyBoss within 3 units; with none nearby, nothing
		// happens. One charge is used up, and at zero the special attack buttons are refreshed.
		if(source.Contains("PowerAttack"))
		{
			GameObject hud = GameObject.FindWithTag("InGameHud");

			Collider[] hitColliders = Physics.OverlapSphere(transform.position, 3);
					foreach(Collider col in hitColliders){
						if(col.gameObject.tag == "Enemy" || col.gameObject.tag == "EnemyBoss")
						{
		
							if(UserPrefs.PowerAttack>0)
							{
								UserPrefs.PowerAttack--;
								UserPrefs.Save();
							}

							if(UserPrefs.PowerAttack == 0)
							{
								UserPrefs.Save();					
								SingletonForScripts<GameManager>.Instance.SpecialAttackButtons();
							}

							
							// Three markers are placed at the named body spots p1 to p3, and each
							// call locks the same enemy as LockedObject.
							placePointonBody(hud,col.gameObject	, "p1");
							placePointonBody(hud,col.gameObject	, "p2");
							placePointonBody(hud,col.gameObject	, "p3");
							// Input is zeroed in _Move and in the virtual axes, so the stick value
							// does not carry into the attack.
							_Move.y = 0;
							Camera.main.GetComponent<SmoothFollow>().target = col.transform;
							Camera.main.GetComponent<SmoothFollow>().RotationY = 120f;
							Camera.main.GetComponent<SmoothFollow>().distance = 8f;
							
							PlayerMovement(Vector2.zero);
							_Move = Vector2.zero;
							CrossPlatformInputManager.SetAxis("Horizontal", 0);
							CrossPlatformInputManager.SetAxis("Vertical",0);
							
							SingletonForScripts<UIReferenceManager>.Instance.HideSpecificHud("Controlls");

							
							Invoke("SpecialPounceAttackForPowerAttack", 0.2f);
							PlayAnimation("JumpAttack");
							break;
						}								
					}
		}
		
		// Pressing once marks up to 10 Enemy-tagged units within 100 units for which a line from
		// here to the enemy hits some collider. Pressing again removes the markers.
		if(source.Contains("ElectricAttack"))
		{
			if(activeElectricAttack){
				activeElectricAttack=false;
			}else{ 
				activeElectricAttack =true;
			}
			
			if(activeElectricAttack){
				
				SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("ElectricAttack", "electric-attack-p");
				GameObject hud = GameObject.FindWithTag("InGameHud");
				Collider[] hitColliders = Physics.OverlapSphere(transform.position, 100);
				int numberOfHits = 0; 
				foreach(Collider col in hitColliders){
					if(col.gameObject.tag == "Enemy" && numberOfHits < 10 && Physics.Linecast(transform.position, col.gameObject.transform.position))
					{
						numberOfHits++;
						GameObject ElectricFeature = (GameObject)Instantiate(Resources.Load("UIPrefabs/ElectricTarget")) ;
						ElectricFeature.transform.parent = hud.transform;
						ElectricFeature.transform.localScale = new Vector3(1f,1f,1f);
						ElectricFeature.GetComponent<ElectricAttakMarkTarget>().Target = col.transform;
					}
				}
				
			}else{
				HideTargetButton();
			}			
			
			
		}
		
		// Marks a nearby den as owned and saves it. Peeing blocks movement through isPee: the
		// effect starts after 0.5 s and ResetPee runs after 2.5 s.
		if(source.Contains("Pee"))
		{
			
			if(_collisionSystem.DenObject){
				_collisionSystem.DenObject.GetComponent<DenScript>().OwnDen = true;
				_collisionSystem.DenObject.GetComponent<DenScript>().saveRecord();
				_collisionSystem.DenObject.GetComponent<DenScript>().DisplayStats();
				
			}
			SingletonForScripts<SoundManager>.Instance.playAnimalSound("Pee");
			SingletonForScripts<UIReferenceManager>.Instance.HideButton("Pee");
			#region tutorial
			if(!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber ==5 && GameManager.currentMode == GameManager.GameMode.OFFLINE) {
				
				GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().NextState();
			}
			
			#endregion
			#region tutorial2
			
			if(!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber == 6 && GameManager.currentMode == GameManager.GameMode.OFFLINE) {
				SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Sleep").transform.GetChild(0).gameObject.SetActive(true);
			}
			
			#endregion
			PlayAnimation("Pee");
			Invoke("Startpee",0.5f);
			isPee = true;
			Invoke("ResetPee",2.5f);
		}
		
		// Allowed while fewer than 4 members are active: at 3 a press succeeds and the count
		// becomes 4, and the next press shows the limit popup. The counters change only when a
		// ClanObject is in range.
		if(source.Contains("JoinClan"))
		{
			if (UserPrefs.ActiveClanMembers < 4)
			{
			if(_collisionSystem.ClanObject){
			
					if(_collisionSystem.ClanObject.tag == "PlayerPartnerUnJoined"){
						JoinClanAgain();
					}else{

						SingletonForScripts<QuestManager>.Instance.TaskQuestCheck("Lion");
						_collisionSystem.ClanObject.GetComponent<Charactor>().JoinClan();
						SingletonForScripts<UIReferenceManager>.Instance.HideButton("JoinClan");

					}
						UserPrefs.ActiveClanMembers++;
						UserPrefs.KidToClan++;
					UserPrefs.ClanMemberStat.Add(new ClanMemberStat(false,false,true, true,string.Empty));
					UserPrefs.Save();
				}
			}else
			{
				SingletonForScripts<UIReferenceManager>.Instance.HideButton("JoinClan");
				levelManager.ShowPopup("Clan reached it's limit");
			}
		}
		
		// Partners farther than 20 units are moved 5 units behind the leader and 2 up. isPee
		// blocks movement for the 3 s of the roar.
		if(source.Contains("Roar")){
			
			GetComponent<AudioSource>().clip = RoarSound;
			GetComponent<AudioSource>().Play();
			
			
			GameObject[] Partners = GameObject.FindGameObjectsWithTag("PlayerPartner");
			foreach(GameObject obj in Partners)
			{
				if(Vector3.Distance(transform.position, obj.transform.position) > 20)
				{
					obj.transform.position = transform.position + transform.forward * -5 + new Vector3(0,2,0);
				}
			}
			
			PlayAnimation("Roar");
			isPee = true;
			Invoke("ResetRoar",3);
		}

		// The first press attaches the eat target and ends any sprint; the next press releases it
		// and restores walking speed.
		if(source.Contains("Grab")){
			if(!isGrabed) {
				SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");
				ResetStamina();
				PlayAnimation("Eat");
				_collisionSystem.TargetEatObject.GetComponent<GrabObject>().JoinObject();
				isGrabed = true;
			}else if(isGrabed == true)
			{
				_collisionSystem.TargetEatObject.GetComponent<GrabObject>().UnJoinObject();
				isGrabed = false;
				WalkSpeed = StoreRunSpeed;
				
			}
		}

		if(source.Contains("Mate") && _collisionSystem.MateObject){
			MateScene();
			Invoke("ResetMate",3f);
		}
		
		// Hides the HUD, plays the sleep animation and blocks input by clearing isWakeUp;
		// StartTimeTravel follows 2 s later.
		if(source.Contains("Sleep")){
			#region tutorial
			
			SingletonForScripts<UIReferenceManager>.Instance.HideButton("Sleep");
			SingletonForScripts<UIReferenceManager>.Instance.HideHud();
			if(!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber ==6 && GameManager.currentMode == GameManager.GameMode.OFFLINE) {
				
				SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Sleep").transform.GetChild(0).gameObject.SetActive(false);
			}
			if(!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber == 6 && GameManager.currentMode == GameManager.GameMode.OFFLINE) {
				
				GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().NextState();
			}
			
			#endregion

	
			PlayAnimation("Sleep");
			isWakeUp = false;
			Invoke("StartTimeTravel",2);
		}
		
		if(source.Contains("Store")){
			#region tutorial
			if(!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber ==4 && GameManager.currentMode == GameManager.GameMode.OFFLINE) {
				
				
				GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().NextState();
			}
			#endregion
			Debug.Log("Write Storing Code here !!");
			isGrabed = false;
			if(GameManager.currentMode == GameManager.GameMode.OFFLINE)
			{
				// Stored food stops at Constants.StorageCapacity. Offline the carried object is
				// destroyed here; online an RPC handles it.
				if(UserPrefs.StoredFood < Constants.StorageCapacity) UserPrefs.StoredFood++;
				Destroy(_collisionSystem.TargetEatObject);
				SingletonForScripts<UIReferenceManager>.Instance.HideButton("Store");
				SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");
			}else
			{	
				if(UserPrefs.StoredFood < Constants.StorageCapacity) UserPrefs.StoredFood++;
				_collisionSystem.TargetEatObject.GetComponent<Charactor>().CallStoreObjectRpc();
			}
		}
		
		// Both checks read the old sprint value before the final flip. If stamina is empty when
		// not sprinting, neither block runs but the flag still turns on, and FixedUpdate's
		// empty-stamina check clears it on the next step.
		if(source.Contains("Sprint"))
		{
			#region tutorial
			
			if(!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber ==1 && GameManager.currentMode == GameManager.GameMode.OFFLINE) {
				
				
				SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Sprint").transform.GetChild(0).gameObject.SetActive(false);
				Debug.Log("pressed"+SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Sprint").transform.GetChild(0).gameObject.name);
			}
			#endregion
			if(!_collisionSystem.isSprint && PlayerStats.getCurrentStamina() > 0){
				// The drain timer starts only when no sprint record is running.
				if(!staminaRecord)
				{
					startTime = Time.time;
					staminaRecord = true;
				}
				#region tutorial
				if(!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber ==1 && GameManager.currentMode == GameManager.GameMode.OFFLINE)
					GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().NextState();
				#endregion
				down = true;
				WalkSpeed = SprintSpeed;
				SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Sprint", "sprint-p");

			}
			if(_collisionSystem.isSprint)
			{
				staminaRecord = false;
				startTime = Time.time;
				WalkSpeed = StoreRunSpeed;
				down = false;
				SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Sprint", "sprint-up");
			}
			_collisionSystem.isSprint = !_collisionSystem.isSprint;
		} 
	}

	void HideTargetButton(){
		// Removes every marker tagged "Target", ends the electric marking and resets the button
		// sprite.
		activeElectricAttack = false;
		if(GameObject.FindGameObjectsWithTag("Target").Length > 0){
			foreach(GameObject child in GameObject.FindGameObjectsWithTag("Target"))
			{
				Destroy(child.gameObject);
			}
		}
		SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("ElectricAttack", "electric-attack-up");
		
		
		
	}

	/// <summary>
	/// Uses up one charge, locks the target and stores the start distance. It then freezes the
	/// target by switching off its AI, Charactor script and agent, and sends this unit's agent at
	/// speed 100 and acceleration 12. From then on FixedUpdate steers the dash. The own
	/// NavMeshObstacle is switched off first so the agent can path.
	/// </summary>
	public void ElectricAttackOnSelectedTarget(Transform target){
		
		if(GetComponent<NavMeshObstacle>())
			GetComponent<NavMeshObstacle>().enabled = false;
		
		if(UserPrefs.ElectricAttack>0)
		{
			UserPrefs.ElectricAttack--;
			UserPrefs.Save();
		}
		
		if(UserPrefs.ElectricAttack == 0)
		{
			UserPrefs.Save();					
			SingletonForScripts<GameManager>.Instance.SpecialAttackButtons();
		}
		
		#region tutorial
		
		if(!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber ==7 && GameManager.currentMode == GameManager.GameMode.OFFLINE && GameObject.FindWithTag("TutorialManager")) {
			
			
			GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().NextState();
		}
		#endregion
		LockedObject = target.gameObject;	

		StarDistance = Vector3.Distance(this.transform.position, target.position);
		
		// Clears any slow motion left from another attack.
		Time.timeScale=1f;
		
		GetComponent<NavMeshAgent>().enabled = true;
			
			SingletonForScripts<UIReferenceManager>.Instance.HideSpecificHud("Controlls");
		isElectricAttack = true; 
		measureDistance = true;
		
		// A target with this controller is paused through its EnemeyAI tree; any other target
		// through its BehaviorTree.
		if(LockedObject.GetComponent<Controller>()){
			LockedObject.GetComponent<Controller>().EnemeyAI.enabled = false; 
		}else{
			LockedObject.GetComponent<BehaviorTree>().enabled = false;
		}
		
		if(LockedObject){
			LockedObject.GetComponent<Charactor>().IsDeath = true;
			LockedObject.GetComponent<Charactor>().enabled = false;
			LockedObject.GetComponent<NavMeshAgent>().enabled = false;
		}
		
		GetComponent<NavMeshAgent>().SetDestination(target.position);
		GetComponent<NavMeshAgent>().speed = 100;
		GetComponent<NavMeshAgent>().acceleration = 12;
		
		CharactorAnimator.SetFloat("Walk",1f); 
		CharactorAnimator.SetFloat("Sneak",0f);
		down = true;
		smoothTransition();
		
		HideTargetButton();
	}
	
	/// <summary>
	/// The pounce multiplies the dexterity bonus by 4: with dexterity 6 it deals base + 8, against
	/// base + 2 for a normal attack.
	/// </summary>
	void PounceAttack(){	
		CreateSphareColliderOnAttack();
				
		if(_collisionSystem.TargetObject)
		{ 
			isAttacking = true;
			Attack(Constants.PlayerMakeDamage + (UserPrefs.dexterity-4) *4);
			setEnemyToPartner();
			#region tutorial
			if(!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber ==8 && GameManager.currentMode == GameManager.GameMode.OFFLINE) {
				
				GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().NextState();
			}
			#endregion
		}
	}
	
	void SpecialPounceAttackForPowerAttack(){
		SingletonForScripts<GAManager>.Instance.LogDesignEvent("PowerUps:PowanceAttack");
		// Invoke uses scaled time, so at a time scale of 0.01 the 0.05 s delay lasts about 5 real
		// seconds of slow motion.
		Time.timeScale = 0.01f; 
		isAttacking = true;
		Invoke("ResetPounceAttack",0.05f);		
	}
	
	/// <summary>
	/// Teleports onto the locked target, puts the camera back on the follow point, restores normal
	/// time and the controls, and releases the lock.
	/// </summary>
	void ResetPounceAttack(){
		SingletonForScripts<SoundManager>.Instance.playAnimalSound("Attack2");
		SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
		Camera.main.GetComponent<SmoothFollow>().target = gameObject.transform.FindChild("FollowTarget").transform;
		Camera.main.GetComponent<SmoothFollow>().distance = 6f;
		Camera.main.GetComponent<SmoothFollow>().RotationY = 0f;
		transform.position = LockedObject.transform.position;
		LockedObject = null;
		Time.timeScale = 1;
		isAttacking = false;
		HideTargetButton();
		
		SingletonForScripts<UIReferenceManager>.Instance.ShowSpecificHud("Controlls");
		
		if(UserPrefs.IsTutorialFinished  || GameManager.currentMode == GameManager.GameMode.ONLINE){
			SingletonForScripts<QuestManager>.Instance.TaskQuestCheck("PowerAttack");
		}

		PlayerMovement(Vector2.zero);
		#region tutorial
		if(!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber ==8 && GameManager.currentMode == GameManager.GameMode.OFFLINE) {
			
			GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().NextState();
		}
		#endregion
	}
	
	/// <summary>
	/// The camera swings to the side and the landing runs 0.4 s later in SpecialPounceAttack.
	/// </summary>
	void ElectricJumpEffect(){	
		SingletonForScripts<GAManager>.Instance.LogDesignEvent("PowerUps:ElectricAttack");
		
		Camera.main.GetComponent<SmoothFollow>().RotationY = 120f;
		PlayAnimation("JumpAttack");
		Invoke("SpecialPounceAttack", 0.4f);
		SingletonForScripts<SoundManager>.Instance.playAnimalSound("Attack2");
	}
	
	void SpecialPounceAttack(){
		Time.timeScale = 0.01f;
		isAttacking = true;
		// At a time scale of 0.01 the 0.02 s delay is about 2 real seconds of slow motion.
		Invoke("ResetSpecialAttack", 0.02f);
		if(PuchEffect) 	{
			PuchEffect.SetActive(true);
			PuchEffect2.SetActive(true);
			BiteEffet.SetActive(true);
		}
	}
	
	/// <summary>
	/// Kills the locked target: offline directly, online through an RPC, with TargetObject and
	/// count set so FixedUpdate reports the kill. It restores time, the camera and the animation,
	/// and disableNavMesh returns the agent to its normal settings 1 s later.
	/// </summary>
	void ResetSpecialAttack(){
		down=false;
		smoothTransition();
		SingletonForScripts<UIReferenceManager>.Instance.ShowSpecificHud("Controlls");
		
		LockedObject.GetComponent<Charactor>().enabled = true;
		LockedObject.GetComponent<Charactor>().IsDeath = true;
		if(GameManager.currentMode == GameManager.GameMode.OFFLINE)
			LockedObject.GetComponent<Charactor>().QuickDeath();
		else{
			_collisionSystem.TargetObject = LockedObject;
			count = 0;
			LockedObject.GetComponent<Charactor>().CallQuickDeathRpc();
		}
			
		gameObject.transform.LookAt(LockedObject.transform);
		Camera.main.GetComponent<SmoothFollow>().RotationY = 0f;
		Time.timeScale = 1;
		isAttacking = false;
		CharactorAnimator.SetFloat("Walk",0f);
		CharactorAnimator.SetFloat("Sneak",0f);
		PlayAnimation("PounceAttack");
		GetComponent<NavMeshAgent>().Stop();
		Invoke("disableNavMesh",1);
		if(UserPrefs.IsTutorialFinished  || GameManager.currentMode == GameManager.GameMode.ONLINE){
			SingletonForScripts<QuestManager>.Instance.TaskQuestCheck("ElectricAttack");
		}

		HideTargetButton();
		LockedObject = null;
	}
	/// <summary>
	/// Restores the agent's speed to 3.5 and acceleration to 8, switches the agent off and the
	/// obstacle on, and ends the electric attack state.
	/// </summary>
	void disableNavMesh(){
		GetComponent<NavMeshAgent>().Stop();
		GetComponent<NavMeshAgent>().speed = 3.5f;
		GetComponent<NavMeshAgent>().acceleration = 8;
		GetComponent<NavMeshAgent>().enabled = false;
		GetComponent<NavMeshObstacle>().enabled = true;
		isElectricAttack = false;
	}
	
	//claw attack
	void DisableClaw(){
		SingletonForScripts<UIReferenceManager>.Instance.HideButton("ClawSplash"+ClawNumber);
	}
	
	public void BiteEffect(){
		if(BiteEffet){
			BiteEffet.SetActive(true);
			BiteEffet.GetComponent<ParticleSystem>().Play();
		}
	}
	
	/// <summary>
	/// Picks a sound and an animation at random; Random.Range with integers never returns its upper
	/// bound, so (0, 2) gives 0 or 1. With a target in reach, damage is base + dexterity − 4;
	/// without one, only an animation plays. The sprint field of view is released at the end.
	/// </summary>
	public void AttackButtonPress(){
		ResetResting();
		CharactorAnimator.SetFloat("Walk",0.1f);
		if(!isResting)
		{ 
			switch (Random.Range(0, 2)) {
				case 0:SingletonForScripts<SoundManager>.Instance.playAnimalSound("Attack"); break;		
				case 1:SingletonForScripts<SoundManager>.Instance.playAnimalSound("Attack2"); break;	
			}
		}
		if(PuchEffect) {
			PuchEffect.SetActive(true);
		}
		if(PuchEffect2) PuchEffect2.SetActive(true);
		CreateSphareColliderOnAttack();
		
		if(_collisionSystem.TargetObject)
		{
			isAttacking = true;
			Attack(Constants.PlayerMakeDamage + (UserPrefs.dexterity-4));
			setEnemyToPartner();

			if(_Move.y > 0.8f)
			{ 
				switch (Random.Range(0, 2)) {
					case 0: PlayAnimation("Attack");break;
					case 1: PlayAnimation("Attack Left");break;
				}
			}else{
				switch (Random.Range(0, 3)) {
					case 0: PlayAnimation("AttackRightStill");break;
					case 1: PlayAnimation("AttackLeftStill");break;
					case 2: PlayAnimation("PounceAttack");break;
				}
			}
		}
		else if(_Move.y > 0.8f)
		{
			switch (Random.Range(0, 3)) {
				case 0: PlayAnimation("Attack");break;
				case 1: PlayAnimation("Attack Left");break;
				case 2: PlayAnimation("JumpAttack");break;
			}
		}else{
			switch (Random.Range(0, 3)) {
				case 0: PlayAnimation("AttackRightStill");break;
				case 1: PlayAnimation("AttackLeftStill");break;
				case 2: PlayAnimation("PounceAttack");break;
			}
		}
		
		RunSpeed = StoreRunSpeed; 
		down = false;
	}
	
	/// <summary>
	/// Clears the target first, then keeps the last Enemy or EnemyBoss found within 2 units. When
	/// none is found, the target stays null.
	/// </summary>
	void CreateSphareColliderOnAttack(){
		_collisionSystem.TargetObject = null;
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 2);
		foreach(Collider col in hitColliders){
			if(col.gameObject.tag == "Enemy")
			{ 
				_collisionSystem.canAttack = true; 
				_collisionSystem.TargetObject = col.gameObject;
			}
			if(col.gameObject.tag == "EnemyBoss")
			{ 
				_collisionSystem.canAttack = true;
				_collisionSystem.TargetObject = col.gameObject;
			}
		}
	}
	
	/// <summary>
	/// Every partner's tree gets the current attack target, so the clan joins the fight.
	/// </summary>
	void setEnemyToPartner (){
		if(_collisionSystem.TargetObject!=null && GameObject.FindWithTag("PlayerPartner") != null){
			foreach(GameObject player_partner in GameObject.FindGameObjectsWithTag("PlayerPartner"))
			{
				player_partner.GetComponent<Controller>().PartnerAI.SetVariableValue("EnemyTarget",_collisionSystem.TargetObject);
			}
			
		}		
	}
	
	public void ResetEnemyToPartner (){
		if(GameObject.FindWithTag("PlayerPartner") != null){
			foreach(GameObject player_partner in GameObject.FindGameObjectsWithTag("PlayerPartner"))
			{
				player_partner.GetComponent<Controller>().PartnerAI.SetVariableValue("EnemyTarget",null);
			}
			
		}	
	}
	
	/// <summary>
	/// true makes this the leader: camera follow, tag Player, collider and gravity on, agent off.
	/// false makes it a partner: agent and AI on, gravity off, woken if sleeping, and any rest
	/// timer replaced by a quick rest reset.
	/// </summary>
	public void setPartnerOrPlayer (bool setPlayer){
		if(setPlayer){
			Camera.main.GetComponent<SmoothFollow>().target = gameObject.transform.FindChild("FollowTarget").transform;
			this.GetComponent<NavMeshAgent>().enabled = false;
			PartnerAI.enabled = false;
			this.GetComponent<PlayerStatsSystem>().isActivePlayer = true;
			
			m_Capsule = GetComponents<CapsuleCollider>()[0];						
			m_Capsule.enabled = true;
			
			gameObject.tag = "Player";
			PlayerMovement(Vector2.zero);
			this.GetComponent<Rigidbody>().isKinematic = false;
			this.GetComponent<Rigidbody>().useGravity = true;
			this.GetComponent<NavMeshObstacle>().enabled = true;
			
			isActive = true;
		}else if(!setPlayer){
			this.GetComponent<NavMeshObstacle>().enabled = false;
			this.GetComponent<NavMeshAgent>().enabled = true;
			PartnerAI.enabled = true;
			gameObject.tag = "PlayerPartner";
			isActive = false;
			this.GetComponent<PlayerStatsSystem>().isActivePlayer = false;
			this.GetComponent<Rigidbody>().isKinematic = false;
			this.GetComponent<Rigidbody>().useGravity = false;
			StartCallWhenPlayerChange();
			if(isSleeping)
			{
				isSleeping = false;
				Invoke("ResetWakeup" , 2);
				PlayAnimation("Wakeup");
			}
			CancelInvoke("GoToRestMode");
			Invoke("ResetResting",0.1f);
		}
	}
	
	/// <summary>
	/// A sleeping partner has its agent and AI switched off; waking turns them back on.
	/// </summary>
	public void SleepPlayerPartner( bool sleep){
		if(sleep){
			this.GetComponent<NavMeshAgent>().enabled = false;
			PartnerAI.enabled = false;
			PlayAnimation("Sleep");
		}else if(!sleep){
			this.GetComponent<NavMeshAgent>().enabled = true;
			PartnerAI.enabled = true;
			PlayAnimation("Wakeup");
		}
	}
	
	public void setOtherLeader(){
		
		// The lead passes on only when no living leader remains.
		if(IsDeath && GameObject.FindGameObjectWithTag("Player") == null){
			if(GameObject.FindGameObjectWithTag("PlayerPartner") != null){
				GameObject.FindGameObjectWithTag("PlayerPartner").GetComponent<Controller>().setPartnerOrPlayer(true);
			}else{
				// With no partner left, the revive popup is shown after 4 s.
				Invoke("ReviveDelay" ,4);
			}
		}
	}
	
	/// <summary>
	/// Offline, the first partner found takes the lead. The Revive prefab appears only when no
	/// PopUp-tagged object exists.
	/// </summary>
	void ReviveDelay()
	{
		if(GameManager.currentMode == GameManager.GameMode.OFFLINE)
			if(GameObject.FindGameObjectWithTag("PlayerPartner") != null)  GameObject.FindGameObjectWithTag("PlayerPartner").GetComponent<Controller>().setPartnerOrPlayer(true);
		
		if(GameObject.FindWithTag("PopUp") == null)
			Instantiate(Resources.Load("UI/Revive"));
		
	}
	
	
	/// <summary>
	/// Restores full health and hunger and the Player tag; online, only the owning client does
	/// this.
	/// </summary>
	public void AliveAfterWatchVideo(){

		if(GameManager.currentMode == GameManager.GameMode.ONLINE)
		{
			if(photonView.isMine){
			Debug.Log("Got Alive");
			IsDeath = false;
			setHealth(Health);
			PlayerHealth.setHealth(getHealth(),Health);
			PlayerStats.CurrentHunger = PlayerStats.MaxHunger;
			PlayAnimation("Wakeup");	
			gameObject.tag = "Player";
			}
		}else if(GameManager.currentMode == GameManager.GameMode.OFFLINE)
		{
			Debug.Log("Got Alive");
			IsDeath = false;
			setHealth(Health);
			PlayerHealth.setHealth(getHealth(),Health);
			PlayerStats.CurrentHunger = PlayerStats.MaxHunger;
			PlayAnimation("Wakeup");	
			gameObject.tag = "Player";
		}
	}
	
	/// <summary>
	/// Revives the unit as a partner: its clan record is replaced with a new alive entry, health
	/// and hunger are refilled, and it hands control back through setPartnerOrPlayer(false).
	/// </summary>
	public void SetPlayerAlive()
	{
				PlayAnimation("Wakeup");	
				IsDeath = false;
				for (int i = 0; i < UserPrefs.ClanMemberStat.Count; i++) {
				if(UserPrefs.ClanMemberStat[i].MemberID == DataKey){
						UserPrefs.ClanMemberStat.RemoveAt(i);
						UserPrefs.ClanMemberStat.Add(new ClanMemberStat(false, false , true,true,string.Empty));
						break;
					}
				}
			setHealth(Health);
			PlayerHealth.setHealth(getHealth(),Health);
			PlayerStats.CurrentHunger = PlayerStats.MaxHunger;
			setPartnerOrPlayer(false);
	}
	
	
	/// <summary>
	/// The Drink button starts drinking when canDrink is set and no drink is running. Each step
	/// adds 0.03 once more than 0.01 s has passed since startTime, so at the default 0.02 s fixed
	/// step, 1 unit takes 34 steps (about 0.7 s).
	/// </summary>
	void DrinkingProgress()
	{
		if(CrossPlatformInputManager.GetButtonDown("Drink") && _collisionSystem.canDrink && !drinking)
		{
			drinking = true;
			CancelInvoke("GoToRestMode");
			Invoke("ResetResting",0.1f);
			
			PlayAnimation("Eat");
			CurrentEatUnits = 0;
			maxEatUnits = 1f;
			
			eatStartTime = Time.time;
			SingletonForScripts<SoundManager>.Instance.playAnimalSound("Drink");
		}
		
		if(drinking){
			eatCurrentTime = Time.time - startTime;
			IncreaseInDrinkProgress(EatTimeChange(0.01f));
		}
		
	}
	
	void IncreaseInDrinkProgress(float value)
	{
		if(CurrentEatUnits < maxEatUnits)
		{
			CurrentEatUnits += value;
			
			SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Drink").transform.FindChild("FillAmount").GetComponent<Image>().fillAmount = CurrentEatUnits / maxEatUnits;
			
			// Once full, the fill resets to 0 and ResetDrinking hands out the reward.
			if(CurrentEatUnits >= maxEatUnits)
			{
				CurrentEatUnits = maxEatUnits;
				
				drinking = false;
				
				SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Drink").transform.FindChild("FillAmount").GetComponent<Image>().fillAmount = 0f;
				ResetDrinking();
			}
		}
	}
	
	/// <summary>
	/// Eating needs canEat and a TargetEatObject. It fills 2 units at the same rate as drinking
	/// (about 67 steps) and clears the hungry flag at the start.
	/// </summary>
	void EatingProgress()
	{
		if(CrossPlatformInputManager.GetButtonDown("Eat") && _collisionSystem.canEat && _collisionSystem.TargetEatObject && !eating)
		{
			eating = true;
			CancelInvoke("GoToRestMode");
			Invoke("ResetResting",0.1f);
			
			PlayAnimation("Eat");
			SingletonForScripts<SoundManager>.Instance.playAnimalSound("Eat1");
			CurrentEatUnits = 0;
			maxEatUnits = 2f;
			
			eatStartTime = Time.time;
			
			GetComponent<PlayerStatsSystem>().isHungry = false;
		}
		
		if(eating){
			eatCurrentTime = Time.time - startTime;
			IncreaseInEatProgress(EatTimeChange(0.01f));
		}
	}
	
	void IncreaseInEatProgress(float value)
	{
		if(CurrentEatUnits < maxEatUnits)
		{
			CurrentEatUnits += value;
			
			SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Eat").transform.FindChild("FillAmount").GetComponent<Image>().fillAmount = CurrentEatUnits / maxEatUnits;
			
			
			
			// When full, the target is eaten offline or through an RPC, then 9 hunger and 25 XP
			// are added.
			if(CurrentEatUnits >= maxEatUnits)
			{
				CurrentEatUnits = maxEatUnits;
				
				eating = false;
				
				if(_collisionSystem.TargetEatObject)
				{
					if(GameManager.currentMode == GameManager.GameMode.OFFLINE)
						_collisionSystem.TargetEatObject.GetComponent<Charactor>().EatObject();
					else
						_collisionSystem.TargetEatObject.GetComponent<Charactor>().CallEatObjectRpc();
				}
				
				SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Eat").transform.FindChild("FillAmount").GetComponent<Image>().fillAmount = 0f;
				PlayerStats.IncreaseInHunger(9f);
				levelManager.IncreaseInXp(25f);
				ResetEating();
			}
		}
	}

	/// <summary>
	/// Same step rule as the stamina timer but for meals: 0.03 once the interval has passed, and it
	/// restarts the shared startTime.
	/// </summary>
	public float EatTimeChange(float _delay){
		if (eatCurrentTime>_delay)
		{
			eatCurrentTime = 0;
			
			startTime = Time.time;
			return 0.03f; 
		}
		return 0; 
	}
	
	/// <summary>
	/// Needs a MatePosition child. The mate's AI, collider and physics are paused and it is snapped
	/// to that point; ResetMate undoes this. A cub is spawned only while UserPrefs.hasCub is false,
	/// and the flag is then saved.
	/// </summary>
	void MateScene(){
		
		if(gameObject.transform.FindChild("MatePosition")){
			
			SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:Mate");
			
			
			_collisionSystem.MateObject.GetComponent<Controller>().PartnerAI.enabled = false;
			_collisionSystem.MateObject.GetComponent<Animator>().SetTrigger("Mate");
			
						_collisionSystem.MateObject.GetComponent<CapsuleCollider>().enabled = false;
						
						_collisionSystem.MateObject.GetComponent<Rigidbody>().isKinematic = true;
						
			
			
			
			_collisionSystem.MateObject.transform.position = gameObject.transform.FindChild("MatePosition").transform.position;
			_collisionSystem.MateObject.transform.eulerAngles = gameObject.transform.FindChild("MatePosition").transform.eulerAngles;
			
			PlayAnimation("Mate");
			
			SingletonForScripts<UIReferenceManager>.Instance.HideHud();
			
			
			Camera.main.GetComponent<SmoothFollow>().RotationY = 120f;
			Camera.main.GetComponent<SmoothFollow>().distance = 5.5f;
			
			MateEffect.SetActive(true);
			
			isMate = true;
			
			if(!UserPrefs.hasCub)
			{
				Instantiate(Resources.Load("WolfPrefabsRagdoll/Cub") , transform.position,Quaternion.identity);
				UserPrefs.hasCub = true;
				UserPrefs.Save();
			}
			
			
			SingletonForScripts<QuestManager>.Instance.TaskQuestCheck("Mate");
			
			
			
		}
	}
	
	public GameObject GetRandomPoint(){
		// Each of the three child points is chosen with equal chance.
		switch (Random.Range(0,3)) {
			case 0 : return gameObject.transform.FindChild("PointA").gameObject;
			case 1 : return gameObject.transform.FindChild("PointB").gameObject; 
			case 2 : return gameObject.transform.FindChild("PointC").gameObject; 
		}
		return null;
	}

	/// <summary>
	/// Each call adds one HUD marker at the named body spot and locks c as the target.
	/// </summary>
	void placePointonBody(GameObject hud, GameObject c, string value){

		GameObject EnemyTarget = (GameObject)Instantiate(Resources.Load("UIPrefabs/PowerAttackTarget")) ;
		EnemyTarget.transform.parent = hud.transform;
		EnemyTarget.transform.localScale = new Vector3(1f,1f,1f);
		EnemyTarget.GetComponent<PowerAttackTarget>().inSidePlacement = value;
		EnemyTarget.GetComponent<PowerAttackTarget>().Target = c.gameObject;
		LockedObject = c.gameObject;
	}

	/// <summary>
	/// Turns the nearby ClanObject into a partner: gives it a random name, runs its Start again
	/// with IsEnemy false, enables its tree and stats, assigns a new key and saves it.
	/// </summary>
	public void JoinClanAgain()
	{
		string name = Constants.Lion_Names[Random.Range(0,Constants.Lion_Names.Length)];

		_collisionSystem.ClanObject.GetComponent<Controller>().Name = name;
		_collisionSystem.ClanObject.GetComponent<Controller>().name = name;
		
		_collisionSystem.ClanObject.GetComponent<Controller>().IsEnemy = false;
		_collisionSystem.ClanObject.GetComponent<Controller>().Start();
		
		
		_collisionSystem.ClanObject.GetComponent<BehaviorTree>().enabled = true;
		
		_collisionSystem.ClanObject.GetComponent<Controller>().PlayAnimation("Rest");
		_collisionSystem.ClanObject.gameObject.tag = "PlayerPartner";
		_collisionSystem.ClanObject.GetComponent<PlayerStatsSystem>().enabled = true;
		
		_collisionSystem.ClanObject.GetComponent<PlayerStatsSystem>().Awake();
		
		// The key suffix is unique, so two members with the same name keep their own records.
		_collisionSystem.ClanObject.GetComponent<Controller>().DataKey = name + System.Guid.NewGuid().ToString("N");
		_collisionSystem.ClanObject.GetComponent<Controller>().SaveData();
		SingletonForScripts<UIReferenceManager>.Instance.HideButton("JoinClan");
	}
	
	/// <summary>
	/// Same conversion as JoinClanAgain but applied to this unit, without calling the stats
	/// component's Awake.
	/// </summary>
	public void AddToClan()
	{
		string name = Constants.Lion_Names[Random.Range(0,Constants.Lion_Names.Length)];
		gameObject.GetComponent<Controller>().Name = name;
		gameObject.GetComponent<Controller>().name = name;
		
		gameObject.GetComponent<Controller>().IsEnemy = false;
		gameObject.GetComponent<Controller>().Start();

		
		gameObject.GetComponent<BehaviorTree>().enabled = true;
		
		gameObject.GetComponent<Controller>().PlayAnimation("Rest");
		gameObject.gameObject.tag = "PlayerPartner";
		gameObject.GetComponent<PlayerStatsSystem>().enabled = true;
		
		gameObject.GetComponent<Controller>().DataKey = name + System.Guid.NewGuid().ToString("N");
		gameObject.GetComponent<Controller>().SaveData();
		SingletonForScripts<UIReferenceManager>.Instance.HideButton("JoinClan");
	}

	/// <summary>
	/// A new empty path is made on each call and filled only when elapsed crosses 1 s, so on other
	/// steps there are no corners to draw. The corners are drawn as red debug lines.
	/// </summary>
	void CalculateElectricAttackPath(Transform target){
		path = new NavMeshPath();
		elapsed += Time.deltaTime;
		if(elapsed  > 1){
			elapsed -= 1f;
			NavMesh.CalculatePath(transform.position, target.position, NavMesh.AllAreas, path);
		}
		
		for(int i=0; i < path.corners.Length-1;i++){
			Debug.DrawLine(path.corners[i],path.corners[i+1],Color.red);
		}
	}

}
