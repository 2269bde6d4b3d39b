/*
 * Sets up and runs one fight scene: Init picks a random background, adds a shadow camera, resets
 * the shared fight data, pushes a FightContext and starts one setup coroutine chosen by GameData's
 * game mode. Each coroutine builds a player and an enemy PlayerController from prefabs, links them
 * as opponents, aims the duel camera at them, and keeps both inactive until the FightStart event
 * sets fightStart. Callbacks from the controllers, birds and bottles then lead to OnFightSuccess
 * or OnFightFail. Both of these check and set isGameEnd, so only the first outcome is posted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;

public class FightSceneManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other code reads null once this scene object is
	/// gone.
	/// </summary>
	public static FightSceneManager Instance;
	/// <summary>
	/// When on, Init replaces GameData's game mode with testGameMode before choosing which setup
	/// coroutine to run.
	/// </summary>
	public bool testMode;
	public GameMode testGameMode;
	const int BirdMaxCount = 6;
	/// <summary>
	/// Seconds the bird mode waits after spawning the birds before it decides the result.
	/// </summary>
	const int BirdShootTime = 8;
	/// <summary>
	/// Set only by OnFightStart. The setup coroutines poll it once a second and keep both fighters
	/// inactive while it is false.
	/// </summary>
	bool fightStart;
	/// <summary>
	/// Throws left in the knife mode. It starts at 6 and counts down once per throw.
	/// </summary>
	int knifeRemain;
	/// <summary>
	/// Kept so OnFightFail can stop the running setup coroutine, for example the knife loop before
	/// it reaches its own success call.
	/// </summary>
	Coroutine mainLoopCoroutine;
	/// <summary>
	/// Filled by PutBottleOnBody. The bottle mode reads it right after that call, so it is only
	/// valid in that mode.
	/// </summary>
	List<Bottle> bottleList;
	/// <summary>
	/// Bottles not yet hit. It starts at bottleList.Count and the fight is won when it reaches
	/// zero.
	/// </summary>
	int bottleCount;
	/// <summary>
	/// Set to BirdMaxCount when the birds spawn. It goes down once for each bird shoot event.
	/// </summary>
	int birdCount;
	[HideInInspector]
	public FightTipsManager fightTipsManager;
	/// <summary>
	/// Guards both end handlers so a win and a loss can't both be reported. Nothing in this class
	/// sets it back to false.
	/// </summary>
	bool isGameEnd;

	void Awake() {
		Instance = this;
	}

	void OnDestroy() {
		Instance = null;
	}

	/// <summary>
	/// Calls Init only for DATA_COMPLETE. A NETWORK_TIMEOUT has no effect here.
	/// </summary>
	void LoadEventSuccess (LoadEventType obj) {
		if (obj == LoadEventType.DATA_COMPLETE) {
			Init ();
		} else if (obj == LoadEventType.NETWORK_TIMEOUT) {
		}
	}

	void Start () {
		Init ();
	}

	/// <summary>
	/// OnEnable adds the FightStart listener and OnDisable removes it, so a disabled manager never
	/// gets OnFightStart.
	/// </summary>
	void OnEnable() {
		XJEventManager.Instance.AddListener (XJEventType.FightStart, OnFightStart);
	}

	void OnDisable() {
		XJEventManager.Instance.RemoveListener (XJEventType.FightStart, OnFightStart);
	}

	/// <summary>
	/// Called from Start, and from LoadEventSuccess on DATA_COMPLETE. UnityEngine.Random.Range with
	/// ints excludes its upper bound, so the background prefab is one of bg0 to bg9, and the chosen
	/// index is saved in dataUnion.
	/// </summary>
	public void Init () {
		if (testMode) {
			GameData.Instance.gameMode = testGameMode;
		}
		UIManager.Instance.Init ();
		ContextManager.Instance.Init ();
		int bgIndex = UnityEngine.Random.Range (0, 10);
		var bgPrefab = Resources.Load ("prefab/bg/bg" + bgIndex) as GameObject;
		var bg = GameObject.Instantiate (bgPrefab);
		bg.transform.localPosition = Vector3.zero;
		bg.transform.localScale = Vector3.one;
		// The spawned background's own BackGroundManager is switched off, so the background stays
		// where it was placed.
		bg.GetComponent<BackGroundManager> ().enabled = false;
		GameData.Instance.dataUnion.bgIndex = bgIndex;
		var shadowPrefab = Resources.Load ("prefab/bg/Shadow Camera") as GameObject;
		var shadow = GameObject.Instantiate (shadowPrefab);
		shadow.transform.localPosition = new Vector3 (0, 0, 31f);
		shadow.transform.localScale = Vector3.one;
		shadow.transform.localRotation = Quaternion.Euler (175f, 0, 0);
		// The shared fight data is reset before the context push and before a setup coroutine
		// runs, so the new fight starts from a cleared state.
		GameData.Instance.dataUnion.Reset ();
		ContextManager.Instance.Push (new FightContext ());
		// StartCoroutine runs each coroutine at once up to its first yield, which is the
		// fightStart wait loop. So both fighters already exist when FightGameCreate is posted
		// below. A game mode not listed here starts no coroutine.
		switch (GameData.Instance.gameMode) {
			case GameMode.QuickGame: {
					mainLoopCoroutine = StartCoroutine (CreateQuickGame ());
				}
				break;
			case GameMode.EndlessGame: {
					mainLoopCoroutine = StartCoroutine (CreateEndlessGame ());
				}
				break;
			case GameMode.BirdGame: {
					mainLoopCoroutine = StartCoroutine (CreateShootBirdGame ());
				}
				break;
			case GameMode.KnifeGame: {
					mainLoopCoroutine = StartCoroutine (CreateShootKnifeGame ());
				}
				break;
			case GameMode.BottleGame: {
					mainLoopCoroutine = StartCoroutine (CreateShootSwingBottleGame ());
				}
				break;
		}
		fightStart = false;
		XJEventManager.Instance.PostNotification (XJEventType.FightGameCreate, this);
	}

	/// <summary>
	/// Quick mode: a random enemy, gun and helmet, with health near the player's. It is won when
	/// the enemy dies and lost when the player dies or both sides run out of bullets.
	/// </summary>
	IEnumerator CreateQuickGame () {
		string playerId = GameData.Instance.profileData.CurrentCharacterId;
		string playerGunId = GameData.Instance.profileData.CurrentGunId;
		string playerHelmetId = GameData.Instance.profileData.CurrentHelmetId;
		CharacterData playerCharacterData = GameData.Instance.characterDataDictionary [playerId];
		// Player health is the value ExpToLevel returns times levelUpBlood, plus the base blood,
		// plus the helmet's bloodAdd. For example, 3 * 20 + 100 + 15 = 175.
		int playerBloodCount = playerCharacterData.ExpToLevel () * playerCharacterData.levelUpBlood + playerCharacterData.blood + GameData.Instance.helmetDataDictionary [playerHelmetId].bloodAdd;
		string enemyId = GameData.Instance.characterDataList [Random.Range (0, GameData.Instance.characterDataList.Count)].id;
		string enemyGunId = GameData.Instance.gunDataList [Random.Range (0, GameData.Instance.gunDataList.Count)].id;
		string enemyHelmetId = GameData.Instance.helmetDataList [Random.Range (0, GameData.Instance.helmetDataList.Count)].id;
		// Range(1, Max + 1) with ints yields 1 to MaxAccuracyLevel inclusive.
		int enemyAccuracyLevel = Random.Range (1, GameData.Instance.MaxAccuracyLevel + 1);
		// The integer Range excludes its upper bound. With a player health of 175 and a range of
		// -20 to 30, the enemy gets 155 to 204.
		int enemyBloodCount = playerBloodCount + Random.Range (GameData.Instance.globalData.quickGameBloodRangeX, GameData.Instance.globalData.quickGameBloodRangeY);

		var playerPrefab = Resources.Load ("prefab/player/player" + playerId) as GameObject;
		var playerObject = GameObject.Instantiate (playerPrefab);
		var pController = playerObject.GetComponent<PlayerController> ();
		pController.transform.localPosition = new Vector3 (-5f, -3f, 0);
		pController.transform.localScale = Vector3.one * 0.01f;
		pController.Init (playerId, playerGunId, playerHelmetId, playerBloodCount, PlayerType.Player, 0);

		var enemyPrefab = Resources.Load ("prefab/player/player" + enemyId) as GameObject;
		var enemyObject = GameObject.Instantiate (enemyPrefab);
		var eController = enemyObject.GetComponent<PlayerController> ();
		eController.transform.localPosition = new Vector3 (5f, -3f, 0);
		eController.transform.localScale = Vector3.one * 0.01f;
		eController.Init (enemyId, enemyGunId, enemyHelmetId, enemyBloodCount, PlayerType.Enemy, enemyAccuracyLevel);
		// Head and trunk hits on the enemy only show a tip with the gold value. Damage and death
		// come through DeadEvent.
		eController.HeadShootEvent = () => {
			OnShootHead ();
		};
		eController.TrunkShootEvent = () => {
			OnShootChest ();
		};
		eController.OpponentController = pController;
		pController.OpponentController = eController;
		CameraMoveDuel.Instance.SetCameraMode (CameraMode.TwoPlayerDuel, pController, eController);

		eController.Active = false;
		pController.Active = false;
		// Polled once a second, so the fight can start up to a second after FightStart arrives.
		while (!fightStart) {
			yield return new WaitForSeconds (1f);
		}
		eController.Active = true;
		pController.Active = true;
		// The death and bullet handlers are set only after the start, so nothing ends the fight
		// while the fighters are still inactive.
		eController.DeadEvent = OnFightSuccess;
		pController.DeadEvent = OnFightFail;
		// Either side running dry ends the fight only if the other side is also at zero bullets.
		// Then DelayFail reports a loss after one second, so running out on both sides counts as a
		// loss.
		eController.RunOutBulletEvent = () => {
			if (pController.frontArmController.BulletCount <= 0) {
				StartCoroutine(DelayFail());
			}
		};
		pController.RunOutBulletEvent = () => {
			if (eController.frontArmController.BulletCount <= 0) {
				StartCoroutine(DelayFail());
			}
		};
	}

	/// <summary>
	/// Endless mode uses the stage for the profile's Round as the enemy's character, gun and
	/// health. The helmet and accuracy are still random.
	/// </summary>
	IEnumerator CreateEndlessGame () {
		int round = GameData.Instance.profileData.Round;
		// A round past the last stage is clamped to the last stage. With 12 stages, round 15 uses
		// index 11.
		if (round >= GameData.Instance.stageDataList.Count) {
			round = GameData.Instance.stageDataList.Count - 1;
		}
		StageData stageData = GameData.Instance.stageDataList [round];
		string playerId = GameData.Instance.profileData.CurrentCharacterId;
		string playerGunId = GameData.Instance.profileData.CurrentGunId;
		string playerHelmetId = GameData.Instance.profileData.CurrentHelmetId;
		CharacterData playerCharacterData = GameData.Instance.characterDataDictionary [playerId];
		int playerBloodCount = playerCharacterData.ExpToLevel () * playerCharacterData.levelUpBlood + playerCharacterData.blood + GameData.Instance.helmetDataDictionary [playerHelmetId].bloodAdd;
		string enemyId = stageData.characterId;
		string enemyGunId = stageData.gunId;
		string enemyHelmetId = GameData.Instance.helmetDataList [Random.Range (0, GameData.Instance.helmetDataList.Count)].id;
		int enemyAccuracyLevel = Random.Range (1, GameData.Instance.MaxAccuracyLevel + 1);
		int enemyBloodCount = stageData.blood;

		var playerPrefab = Resources.Load ("prefab/player/player" + playerId) as GameObject;
		var playerObject = GameObject.Instantiate (playerPrefab);
		var pController = playerObject.GetComponent<PlayerController> ();
		pController.transform.localPosition = new Vector3 (-5f, -3f, 0);
		pController.transform.localScale = Vector3.one * 0.01f;
		pController.Init (playerId, playerGunId, playerHelmetId, playerBloodCount, PlayerType.Player, 0);

		var enemyPrefab = Resources.Load ("prefab/player/player" + enemyId) as GameObject;
		var enemyObject = GameObject.Instantiate (enemyPrefab);
		var eController = enemyObject.GetComponent<PlayerController> ();
		eController.transform.localPosition = new Vector3 (5f, -3f, 0);
		eController.transform.localScale = Vector3.one * 0.01f;
		eController.Init (enemyId, enemyGunId, enemyHelmetId, enemyBloodCount, PlayerType.Enemy, enemyAccuracyLevel);
		eController.HeadShootEvent = () => {
			OnShootHead ();
		};
		eController.TrunkShootEvent = () => {
			OnShootChest ();
		};
		eController.OpponentController = pController;
		pController.OpponentController = eController;
		CameraMoveDuel.Instance.SetCameraMode (CameraMode.TwoPlayerDuel, pController, eController);

		eController.Active = false;
		pController.Active = false;
		while (!fightStart) {
			yield return new WaitForSeconds (1f);
		}
		eController.Active = true;
		pController.Active = true;
		eController.DeadEvent = OnFightSuccess;
		pController.DeadEvent = OnFightFail;
		eController.RunOutBulletEvent = () => {
			if (pController.frontArmController.BulletCount <= 0) {
				StartCoroutine(DelayFail());
			}
		};
		pController.RunOutBulletEvent = () => {
			if (eController.frontArmController.BulletCount <= 0) {
				StartCoroutine(DelayFail());
			}
		};
	}

	/// <summary>
	/// Bird mode: the fighters stand further apart (-10 and 10). The enemy shooting is a loss, and
	/// the result is otherwise decided by the birds after the timer.
	/// </summary>
	IEnumerator CreateShootBirdGame () {
		string playerId = GameData.Instance.profileData.CurrentCharacterId;
		string playerGunId = GameData.Instance.profileData.CurrentGunId;
		string playerHelmetId = GameData.Instance.profileData.CurrentHelmetId;
		CharacterData playerCharacterData = GameData.Instance.characterDataDictionary [playerId];
		int playerBloodCount = playerCharacterData.ExpToLevel () * playerCharacterData.levelUpBlood + playerCharacterData.blood + GameData.Instance.helmetDataDictionary [playerHelmetId].bloodAdd;
		string enemyId = GameData.Instance.characterDataList [Random.Range (0, GameData.Instance.characterDataList.Count)].id;
		string enemyGunId = GameData.Instance.gunDataList [Random.Range (0, GameData.Instance.gunDataList.Count)].id;
		string enemyHelmetId = GameData.Instance.helmetDataList [Random.Range (0, GameData.Instance.helmetDataList.Count)].id;
		int enemyAccuracyLevel = Random.Range (1, GameData.Instance.MaxAccuracyLevel + 1);
		// Here the enemy's health is the character's base blood from the table, without the
		// player-based offset used in quick mode.
		int enemyBloodCount = GameData.Instance.characterDataDictionary [enemyId].blood;

		var playerPrefab = Resources.Load ("prefab/player/player" + playerId) as GameObject;
		var playerObject = GameObject.Instantiate (playerPrefab);
		var pController = playerObject.GetComponent<PlayerController> ();
		pController.transform.localPosition = new Vector3 (-10f, -3f, 0);
		pController.transform.localScale = Vector3.one * 0.01f;
		pController.Init (playerId, playerGunId, playerHelmetId, playerBloodCount, PlayerType.Player, 0);

		var enemyPrefab = Resources.Load ("prefab/player/player" + enemyId) as GameObject;
		var enemyObject = GameObject.Instantiate (enemyPrefab);
		var eController = enemyObject.GetComponent<PlayerController> ();
		eController.transform.localPosition = new Vector3 (10f, -3f, 0);
		eController.transform.localScale = Vector3.one * 0.01f;
		eController.Init (enemyId, enemyGunId, enemyHelmetId, enemyBloodCount, PlayerType.Enemy, enemyAccuracyLevel);
		eController.OpponentController = pController;
		pController.OpponentController = eController;
		CameraMoveDuel.Instance.SetCameraMode (CameraMode.ShootKnife, pController, eController);
		// Any enemy shot ends the mode as a loss. No death or bullet-out handlers are set in this
		// mode.
		eController.ShootEvent = () => {
			OnFightFail();
		};

		eController.Active = false;
		pController.Active = false;
		while (!fightStart) {
			yield return new WaitForSeconds (1f);
		}
		eController.Active = true;
		pController.Active = true;
		// This is the number of birds spawned; the fail check after the timer compares with it.
		birdCount = BirdMaxCount;
		GameObject birdPrefab = Resources.Load ("prefab/bonus/bird") as GameObject;
		for (int i = 0; i < birdCount; i++) {
			GameObject bird = GameObject.Instantiate (birdPrefab);
			bird.transform.localScale = Vector3.one * 0.5f;
			// Each bird starts 3 to 5 units above the enemy and up to 1 unit to either side.
			bird.transform.localPosition = eController.transform.localPosition + new Vector3 (Random.Range (-1f, 1f), Random.Range (3f, 5f), 0);
			Bird b = bird.GetComponent<Bird> ();
			b.Fly ();
			b.birdShootEvent = () => {
				birdCount--;
			};
		}
		yield return new WaitForSeconds (BirdShootTime);
		// birdCount only goes down when a bird's shoot event fires. The mode is lost only if no
		// bird was hit within BirdShootTime seconds, so one hit is enough to win.
		if (birdCount >= BirdMaxCount) {
			OnFightFail ();
		} else {
			OnFightSuccess ();
		}
	}

	/// <summary>
	/// Knife mode: the enemy has no gun and throws six knives, two seconds apart. Surviving them is
	/// a win, and the player's death or an enemy shot is a loss.
	/// </summary>
	IEnumerator CreateShootKnifeGame () {
		knifeRemain = 6;
		string playerId = GameData.Instance.profileData.CurrentCharacterId;
		string playerGunId = GameData.Instance.profileData.CurrentGunId;
		string playerHelmetId = GameData.Instance.profileData.CurrentHelmetId;
		CharacterData playerCharacterData = GameData.Instance.characterDataDictionary [playerId];
		int playerBloodCount = playerCharacterData.ExpToLevel () * playerCharacterData.levelUpBlood + playerCharacterData.blood + GameData.Instance.helmetDataDictionary [playerHelmetId].bloodAdd;

		var playerPrefab = Resources.Load ("prefab/player/player" + playerId) as GameObject;
		var playerObject = GameObject.Instantiate (playerPrefab);
		var pController = playerObject.GetComponent<PlayerController> ();
		pController.transform.localPosition = new Vector3 (-9f, -3f, 0);
		pController.transform.localScale = Vector3.one * 0.01f;
		pController.Init (playerId, playerGunId, playerHelmetId, playerBloodCount, PlayerType.Player, 0);

		string enemyId = GameData.Instance.characterDataList [Random.Range (0, GameData.Instance.characterDataList.Count)].id;
		string enemyHelmetId = GameData.Instance.helmetDataList [Random.Range (0, GameData.Instance.helmetDataList.Count)].id;
		int enemyAccuracyLevel = Random.Range (1, GameData.Instance.MaxAccuracyLevel + 1);
		int enemyBloodCount = GameData.Instance.characterDataDictionary [enemyId].blood;

		var enemyPrefab = Resources.Load ("prefab/player/player" + enemyId) as GameObject;
		var enemyObject = GameObject.Instantiate (enemyPrefab);
		var eController = enemyObject.GetComponent<PlayerController> ();
		eController.transform.localPosition = new Vector3 (9f, -3f, 0);
		eController.transform.localScale = Vector3.one * 0.01f;
		// The empty gun id leaves the enemy without a gun. Its attacks come from ThrowKnife and
		// the two knife events below.
		eController.Init (enemyId, string.Empty, enemyHelmetId, enemyBloodCount, PlayerType.Enemy, enemyAccuracyLevel);
		eController.OpponentController = pController;
		pController.OpponentController = eController;
		CameraMoveDuel.Instance.SetCameraMode (CameraMode.ShootKnife, pController, eController);
		// Shared by the two knife lambdas. The out event uses the knife the latest start event
		// made, so a start event must come before each out event.
		Knife knife = null;
		eController.ThrowKnifeStartEvent = () => {
			var enemyRootTransform = eController.frontArmController.GunRootTransform;
			// The knife comes from the resource pool and is first parented to the enemy's gun
			// root, so it moves with the hand until it is thrown. Reset runs before each throw.
			var knifeObject = ResourceManager.Instance.GetObjectFromPool ("prefab/bonus/knife", true, 3, typeof(Knife));
			knifeObject.transform.SetParent (enemyRootTransform, false);
			knifeObject.transform.localPosition = new Vector3 (33.9f, -17.2f, 0);
			knifeObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 60));
			knifeObject.transform.localScale = Vector3.one * 100f;
			knife = knifeObject.GetComponent < Knife > ();
			knife.AttackValue = 600;
			knife.Reset ();
			knife.bulletHitEvent = () => {
			};
		};
		eController.ThrowKnifeOutEvent = () => {
			// Unparenting and switching to Dynamic hands the knife to the 2D physics engine. The
			// velocity set below replaces the motion from the added force.
			knife.transform.SetParent (null);
			knife.RigidBody.bodyType = RigidbodyType2D.Dynamic;
			knife.RigidBody.AddForceAtPosition (new Vector2 (-10, -10), new Vector2 (1, 0));

			// deltaHeight is how far the knife sits above the player's head, and deltaX is the
			// horizontal gap minus that height.
			float deltaHeight = knife.transform.position.y - pController.headComponent.transform.position.y;
			float deltaX = Mathf.Abs (knife.transform.position.x - pController.headComponent.transform.position.x) - deltaHeight;
			// The launch uses equal left and up speeds, a 45 degree throw. With the default
			// gravity of -9.81, a knife 18 units from the head and 1 unit above it gives deltaX =
			// 17 and speed = sqrt(17 * 9.81 * 0.5), about 9.13.
			float totalSpeedX = Mathf.Sqrt (deltaX * Physics2D.gravity.y * -0.5f);
			knife.velocityBase = Vector3.left;
			knife.RigidBody.velocity = new Vector2 (-totalSpeedX, totalSpeedX);
		};
		eController.ShootEvent = OnFightFail;
		pController.DeadEvent = OnFightFail;

		eController.Active = false;
		pController.Active = false;
		while (!fightStart) {
			yield return new WaitForSeconds (1f);
		}
		eController.Active = true;
		pController.Active = true;
		// The throws happen at 0, 2, 4, 6, 8 and 10 seconds after the start. The loop ends at 12,
		// and success is reported at 13 unless a failure stopped this coroutine first.
		while (knifeRemain > 0) {
			knifeRemain--;
			eController.ThrowKnife ();
			yield return new WaitForSeconds (2f);
		}
		yield return new WaitForSeconds (1f);
		OnFightSuccess ();
	}

	/// <summary>
	/// Bottle mode: an enemy from a fixed id list, with no gun, swings with six bottles on and
	/// around the body. Hitting them all wins. An enemy shot, or bottles left two seconds after the
	/// player runs out of bullets, loses.
	/// </summary>
	IEnumerator CreateShootSwingBottleGame () {
		string playerId = GameData.Instance.profileData.CurrentCharacterId;
		string playerGunId = GameData.Instance.profileData.CurrentGunId;
		string playerHelmetId = GameData.Instance.profileData.CurrentHelmetId;
		CharacterData playerCharacterData = GameData.Instance.characterDataDictionary [playerId];
		int playerBloodCount = playerCharacterData.ExpToLevel () * playerCharacterData.levelUpBlood + playerCharacterData.blood + GameData.Instance.helmetDataDictionary [playerHelmetId].bloodAdd;

		var playerPrefab = Resources.Load ("prefab/player/player" + playerId) as GameObject;
		var playerObject = GameObject.Instantiate (playerPrefab);
		var pController = playerObject.GetComponent<PlayerController> ();
		pController.transform.localPosition = new Vector3 (-7f, -3f, 0);
		pController.transform.localScale = Vector3.one * 0.01f;
		pController.Init (playerId, playerGunId, playerHelmetId, playerBloodCount, PlayerType.Player, 0);

		string[] womanIdArray = new string[]{ "101", "103", "105", "106", "108", "113", "114" };
		string enemyId = womanIdArray [Random.Range (0, womanIdArray.Length)];
		string enemyHelmetId = GameData.Instance.helmetDataList [Random.Range (0, GameData.Instance.helmetDataList.Count)].id;
		int enemyAccuracyLevel = Random.Range (1, GameData.Instance.MaxAccuracyLevel + 1);
		// The fixed ids must be keys in characterDataDictionary, or this lookup throws.
		int enemyBloodCount = GameData.Instance.characterDataDictionary [enemyId].blood;

		var enemyPrefab = Resources.Load ("prefab/player/player" + enemyId) as GameObject;
		var enemyObject = GameObject.Instantiate (enemyPrefab);
		var eController = enemyObject.GetComponent<PlayerController> ();
		eController.transform.localPosition = new Vector3 (7f, -3f, 0);
		eController.transform.localScale = Vector3.one * 0.01f;
		eController.Init (enemyId, string.Empty, enemyHelmetId, enemyBloodCount, PlayerType.Enemy, enemyAccuracyLevel);
		eController.OpponentController = pController;
		pController.OpponentController = eController;
		CameraMoveDuel.Instance.SetCameraMode (CameraMode.ShootKnife, pController, eController);
		// PutBottleOnBody has to run before bottleCount is read, because it creates bottleList.
		eController.BottleSwing ();
		PutBottleOnBody (eController);
		bottleCount = bottleList.Count;

		for (int i = 0; i < bottleList.Count; i++) {
			// The lambdas don't capture i, so each bottle's hit simply lowers the shared count.
			// With six bottles, the sixth hit brings it to 0 and calls OnFightSuccess.
			bottleList [i].bulletShootEvent = () => {
				bottleCount--;
				if (bottleCount <= 0) {
					OnFightSuccess();
				}
			};
		}
		// A multicast delegate runs its handlers in the order they were added. OnFightFail runs
		// first, then every bottle still active is turned Dynamic so it falls.
		eController.ShootEvent = OnFightFail;
		eController.ShootEvent += () => {
			for (int i = 0; i < bottleList.Count; i++) {
				if (bottleList [i].gameObject.activeSelf) {
					bottleList [i].Rigidbody.bodyType = RigidbodyType2D.Dynamic;
				}
			}	
		};
		// Each time the player runs out, a check is scheduled two seconds later. That leaves time
		// for bullets already fired to land on the last bottles.
		pController.RunOutBulletEvent = () => {
			StartCoroutine(BottleSwingRunoutBullet());
		};

		eController.Active = false;
		pController.Active = false;
		while (!fightStart) {
			yield return new WaitForSeconds (1f);
		}
		// In this mode no death event is wired. The end comes only from the bottle, shoot and
		// bullet-out handlers.
		pController.Active = true;
		eController.Active = true;
	}

	void OnFightStart (object sender, System.EventArgs args) {
		fightStart = true;
	}

	/// <summary>
	/// Removes the FightSuccess listeners so a later success can't be reported, then posts
	/// FightFail with a delay argument of 2. It stops the setup coroutine, deactivates both
	/// controllers stored in dataUnion, clears both sides' wounds and turns off the duel camera.
	/// </summary>
	void OnFightFail () {
		if (isGameEnd) {
			return;
		}
		isGameEnd = true;
		XJEventManager.Instance.RemoveAllListener (XJEventType.FightSuccess);
		XJEventManager.Instance.PostNotificationDelay (XJEventType.FightFail, this, null, this,  2);
		if (mainLoopCoroutine != null) {
			StopCoroutine (mainLoopCoroutine);
		}

		GameData.Instance.dataUnion.playerController.Active = false;
		GameData.Instance.dataUnion.enemyController.Active = false;
		GameData.Instance.dataUnion.ClearEnemyWounds ();
		GameData.Instance.dataUnion.ClearPlayerWounds ();
		CameraMoveDuel.Instance.enabled = false;
	}

	/// <summary>
	/// Mirrors OnFightFail but removes the FightFail listeners, clears only the enemy's wounds, and
	/// doesn't stop the setup coroutine. The bird mode calls it from inside that coroutine.
	/// </summary>
	void OnFightSuccess () {
		if (isGameEnd) {
			return;
		}
		isGameEnd = true;
		XJEventManager.Instance.RemoveAllListener (XJEventType.FightFail);
		XJEventManager.Instance.PostNotificationDelay (XJEventType.FightSuccess, this, null, this, 2);
		GameData.Instance.dataUnion.playerController.Active = false;
		GameData.Instance.dataUnion.enemyController.Active = false;
		GameData.Instance.dataUnion.ClearEnemyWounds ();
		CameraMoveDuel.Instance.enabled = false;
	}

	/// <summary>
	/// Builds six bottles for the bottle mode and lists them in bottleList. Five hang under new
	/// empty holders parented to the enemy's head, both hands, the front shoe and the front thigh,
	/// so they follow the swing animation. The holder gives the offset from the bone and the bottle
	/// its own offset and tilt. The sixth stands free in world space.
	/// </summary>
	void PutBottleOnBody (PlayerController pc) {
		bottleList = new List<Bottle> ();
		var bottlePrefab = Resources.Load ("prefab/bonus/bottle") as GameObject;

		// These paths must match the enemy prefab's hierarchy. If one is missing, Find returns
		// null and the following call throws.
		pc.transform.Find ("skeleton/hip/body/head/hat").gameObject.SetActive (false);
		GameObject emptyObject;
		GameObject bottleObject;
		var headTransform = pc.transform.Find ("skeleton/hip/body/head/head/head");
		emptyObject = new GameObject ();
		emptyObject.transform.SetParent (headTransform);
		emptyObject.transform.localPosition = new Vector3 (0, 0.31f, 0);
		bottleObject = GameObject.Instantiate (bottlePrefab);
		bottleObject.transform.SetParent (emptyObject.transform);
		bottleObject.transform.localPosition = new Vector3 (0, 0.38f, 0);
		bottleList.Add (bottleObject.GetComponent<Bottle> ());

		var handTransform = pc.transform.Find ("skeleton/hip/body/arm_front/bigarm/forearm/hand/hand/hand");
		emptyObject = new GameObject ();
		emptyObject.transform.SetParent (handTransform);
		emptyObject.transform.localPosition = new Vector3 (0.09f, -0.15f, 0);
		emptyObject.transform.localRotation = Quaternion.identity;
		bottleObject = GameObject.Instantiate (bottlePrefab);
		bottleObject.transform.SetParent (emptyObject.transform);
		bottleObject.transform.localPosition = new Vector3 (-0.45f, 0.38f, 0f);
		bottleObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 62));
		bottleList.Add (bottleObject.GetComponent<Bottle> ());

		var hand2Transform = pc.transform.Find ("skeleton/hip/body/arm_back/bigarm2/forearm2/hand2/hand2/hand");
		emptyObject = new GameObject ();
		emptyObject.transform.SetParent (hand2Transform);
		emptyObject.transform.localPosition = new Vector3 (0.15f, -0.06f, 0);
		emptyObject.transform.localRotation = Quaternion.identity;
		bottleObject = GameObject.Instantiate (bottlePrefab);
		bottleObject.transform.SetParent (emptyObject.transform);
		bottleObject.transform.localPosition = new Vector3 (-0.32f, 0.28f, 0);
		bottleObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 53.71f));
		bottleList.Add (bottleObject.GetComponent<Bottle> ());

		var shoeTransform = pc.transform.Find ("skeleton/hip/leg_front/shank/shose/shose/shose");
		emptyObject = new GameObject ();
		emptyObject.transform.SetParent (shoeTransform);
		emptyObject.transform.localPosition = new Vector3 (0.38f, -0.14f, 0);
		bottleObject = GameObject.Instantiate (bottlePrefab);
		bottleObject.transform.SetParent (emptyObject.transform);
		bottleObject.transform.localPosition = new Vector3 (-0.08f, 0.42f, 0);
		bottleObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 20));
		bottleList.Add (bottleObject.GetComponent<Bottle> ());

		var thighTransform = pc.transform.Find ("skeleton/hip/leg_front/thigh/thigh");
		emptyObject = new GameObject ();
		emptyObject.transform.SetParent (thighTransform);
		emptyObject.transform.localPosition = new Vector3 (0.07f, -0.6f, 0);
		emptyObject.transform.localRotation = Quaternion.identity;
		bottleObject = GameObject.Instantiate (bottlePrefab);
		bottleObject.transform.SetParent (emptyObject.transform);
		bottleObject.transform.localPosition = new Vector3 (-0.29f, -0.16f, 0);
		bottleObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 100.7f));
		bottleList.Add (bottleObject.GetComponent<Bottle> ());

		bottleObject = GameObject.Instantiate (bottlePrefab);
		// This bottle is given a world position 1.4 units left of the enemy at a fixed height. It
		// is not parented to any bone, so it does not move with the swing.
		bottleObject.transform.position = new Vector3(pc.transform.position.x -1.4f, -2.53f, 0);
		bottleList.Add (bottleObject.GetComponent<Bottle> ());

	}

	/// <summary>
	/// Used by the bullet-out handlers in the duel modes, so the loss comes one second after both
	/// sides are empty.
	/// </summary>
	IEnumerator DelayFail () {
		yield return new WaitForSeconds (1f);
		OnFightFail ();
	}

	IEnumerator BottleSwingRunoutBullet () {
		yield return new WaitForSeconds (2f);
		// The check runs after the delay, so a bottle count that reached zero in the meantime has
		// already won the fight, and no loss is reported.
		if (bottleCount > 0) {
			OnFightFail ();
		}

	}

	/// <summary>
	/// Shows a headshot tip with the HitHead gold value from valueExpDataDictionary. The key must
	/// exist in that table.
	/// </summary>
	void OnShootHead () {
		FightTipsManager.Create (FightTipsType.HeadShot, GameData.Instance.valueExpDataDictionary[ValueExpType.HitHead].goldValue);
	}

	/// <summary>
	/// Shows a chest-shot tip with the HitBody gold value from the same table.
	/// </summary>
	void OnShootChest () {
		FightTipsManager.Create (FightTipsType.ChestShot, GameData.Instance.valueExpDataDictionary[ValueExpType.HitBody].goldValue);
	}


}
