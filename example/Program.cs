// The start: plays Unity's part for the game's scripts, and no more. It builds the objects as the race and menu
// scenes hold them, sets their fields as the inspector would, activates them, runs frames through the engine
// stand-in, and makes the calls that the rest of the game makes. What it prints, the scripts computed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.EngineHost;

// At 0.02 s a frame, 50 frames make one second of race time: the race loop prints every 50th
// frame, and its 450 frames cover 9 seconds.
const float dt = 0.02f;
// Main.isSoundOn reads this key, and PlaySound does nothing when it is zero or below.
PlayerPrefs.SetInt (PlayPrefKeys.soundOn, 1);
// The race runs first. The menu's scene load destroys every live root object not kept through
// DontDestroyOnLoad, and Main's Awake keeps its own object, so Main.GetSingle still answers in the
// store.
Scenes.Race (dt);
Scenes.Menu (dt);

static class Scenes
{
	/// <summary>
	/// Sprites are plain named objects: the traffic-light report compares them by reference, and
	/// the image number font finds them by name.
	/// </summary>
	static Sprite Sprite (string name) { return new Sprite { name = name }; }

	public static void Race (float dt)
	{
		Console.WriteLine ("== Race: Level1");
		// The level is loaded before anything is built, so its destroy pass finds none of the
		// race's objects. Loading.LoadLevel later rebuilds this name as "Level" plus
		// Main.nowlevel, which is why nowlevel is 1.
		Application.LoadLevel ("Level1");
		GameObject mainObject = Node ("Main");
		Main main = mainObject.AddComponent<Main> ();
		main.nowlevel = 1;
		// Main.PlaySound matches sources by object name, so a call with "waterSpray" plays this
		// source; the final report reads its isPlaying.
		main.sounds.Add (Add<AudioSource> ("waterSpray", mainObject.transform));
		mainObject.SetActive (true);

		// The boat prefab, as BoatLoader's list holds it.
		GameObject boat = Prefab ("Boat");
		DW_BoatController controller = boat.AddComponent<DW_BoatController> ();
		Rigidbody rigidbody = boat.AddComponent<Rigidbody> ();
		// The Body child carries the hull renderer and is also handed to the paddle script as
		// targetBodyTransform.
		controller.body = Node ("Body", boat.transform).transform;
		MeshRenderer hull = controller.body.gameObject.AddComponent<MeshRenderer> ();
		// This is one material, whose "_MainColor" the final report reads after NextPaint.
		hull.sharedMaterials = new[] { new Material () };
		BoatPainter painter = boat.AddComponent<BoatPainter> ();
		painter.boatRenders = new[] { hull };
		// The colour, unlock flag and unlock cost arrays are parallel by index: 0 is red, unlocked
		// and free; 1 is blue for 500; 2 is yellow for 900; both of the last two are locked.
		painter.boatColors = new[] { new Color (1, 0, 0), new Color (0, 0, 1), new Color (1, 1, 0) };
		painter.boatColorsUnlockFlag = new[] { true, false, false };
		painter.boatColorsUnlockCost = new[] { 0, 500, 900 };
		GameObject rider = Node ("Rider", boat.transform);
		// One Animator on the rider is shared by the steering and rocker scripts; the report reads
		// its "Dir" and "Moto" floats.
		Animator animator = rider.AddComponent<Animator> ();
		BoatSteerAnimation steer = boat.AddComponent<BoatSteerAnimation> ();
		steer.targetBoat = controller;
		steer.targetAnimator = animator;
		steer.steerAngleTransform = Node ("Steer", boat.transform).transform;
		steer.maxOffset = new Vector3 (0, 30, 0);
		BoatMotoRockerAnimation rocker = boat.AddComponent<BoatMotoRockerAnimation> ();
		rocker.targetBoat = controller;
		rocker.targetAnimator = animator;
		rocker.steerAngleTransform = Node ("Rocker", boat.transform).transform;
		rocker.maxOffset = new Vector3 (20, 0, 0);
		BoatAnimatorControl paddles = boat.AddComponent<BoatAnimatorControl> ();
		paddles.targetBoatControl = controller;
		paddles.shipRigidBody = rigidbody;
		paddles.speedRange = new Vector2 (3, 9);
		paddles.maxAnimatorSpeed = 1;
		paddles.percentRangeValue = 5;
		paddles.triggerCollider = boat.AddComponent<BoxCollider> ();
		paddles.triggerCollider.enabled = false;
		paddles.triggerCollider.isTrigger = true;
		paddles.targetBodyTransform = controller.body;
		paddles.maxRotationOffset = 10;
		boat.AddComponent<BoatAccelerationTimeCounter> ().targetBoat = controller;
		BoatJumSprayWater spray = Add<BoatJumSprayWater> ("Spray", boat.transform);
		spray.waterSprayPosition = new Vector2 (0, 0.8f);
		spray.sprayTime = 0.6f;
		spray.waterSpray = new List<ParticleSystem> { spray.gameObject.AddComponent<ParticleSystem> () };
		RagDollControl ragDoll = boat.AddComponent<RagDollControl> ();
		ragDoll.dollGirl = Add<Rigidbody> ("Doll", boat.transform);
		Add<SphereCollider> ("DollHead", ragDoll.dollGirl.transform);
		// This is called only after the DollHead collider exists under the doll.
		ragDoll.GetDollColliders ();
		ragDoll.actionGirlObject = rider;

		GameObject level = Node ("Level");
		Add<LevelTimeManager> ("LevelTimeManager", level.transform).speedMaxValue = 20;
		GameRunCtrl run = Add<GameRunCtrl> ("GameRunCtrl", level.transform);
		for (int i = 0; i < 2; i++) {
			run.controlButtons.Add (Add<Button> ("ControlButton" + (i + 1), run.transform, true));
			// Both buttons start disabled. The report's buttons column shows whether the first one
			// was turned on later, as ToggleControlButtonEnable does for all of them.
			run.controlButtons [i].enabled = false;
		}
		BoatLoader loader = Add<BoatLoader> ("BoatLoader", level.transform);
		loader.transform.position = new Vector3 (0, 0, 5);
		// There is one prefab, with one entry at index 0 in each list, and FillBoatInfo runs only
		// after the lists are filled. The loop drives speed toward player.maxRigidbodyVelocity, so
		// whatever value the loaded boat ends up with sets its top speed.
		loader.boatPrefabs = new[] { controller };
		loader.maxRigidbodyVelocityList.Add (12);
		loader.maxMovementSpeedList.Add (30);
		loader.minRotationList.Add (40);
		loader.maxRotationList.Add (90);
		loader.FillBoatInfo ();
		BoatAreaTrigger area = Add<BoatAreaTrigger> ("BoatAreaTrigger", level.transform);
		area.areaColliderTrigger = area.gameObject.AddComponent<SphereCollider> ();
		area.gameObject.AddComponent<Rigidbody> ();

		SmoothFollow follow = Add<SmoothFollow> ("CameraRig", level.transform);
		Add<Camera> ("Camera", Node ("AnchorPoint", follow.transform).transform);
		// The starting distance 6 and height 3 equal the Camera1 entry; at frame 250 the rig
		// switches by name to Camera2, which sits 10 back and 5 up.
		follow.updateType = SmoothFollowUpdateType.LateUpdate;
		follow.distance = 6;
		follow.height = 3;
		follow.rotationDamping = 3;
		follow.heightDamping = 2;
		follow.positionOffset = new Vector3 (0, 0.5f, 0);
		follow.cameraList = new List<SmoothFollowData> {
			new SmoothFollowData { name = "Camera1", distance = 6, height = 3, rotationDamping = 3, heightDamping = 2 },
			new SmoothFollowData { name = "Camera2", distance = 10, height = 5, rotationDamping = 3, heightDamping = 2 }
		};

		// SetSpeed is fed the boat's velocity magnitude every frame, climb included, and the
		// report prints the fill amount that results.
		SpeedInfo speedInfo = Add<SpeedInfo> ("Speedometer", level.transform, true);
		speedInfo.useShipMaxSpeed = true;
		speedInfo.fillSpeed = 1;
		speedInfo.fillSlot = Add<Image> ("Fill", speedInfo.transform, true);
		speedInfo.pointer = Node ("Needle", speedInfo.transform, true).transform as RectTransform;
		speedInfo.pointerRotationLimit = new Vector2 (120, -120);

		GetReady ready = Add<GetReady> ("GetReady", level.transform, true);
		ready.lightsParent = Node ("Lights", ready.transform, true).transform;
		for (int i = 0; i < 3; i++)
			Add<Image> ("Lamp", Add<LayoutElement> ("Light", ready.lightsParent, true).transform, true);
		ready.redLightSprite = Sprite ("red");
		ready.greenLightSprite = Sprite ("green");
		ready.redLightSound = Add<AudioSource> ("RedLightSound", ready.transform);
		ready.greenLightSound = Add<AudioSource> ("GreenLightSound", ready.transform);
		ready.lightElements = new List<LayoutElement> ();
		ready.trafficeLights = new List<Image> ();

		ShowFps fps = Add<ShowFps> ("Fps", level.transform, true);
		fps.fpsText = Add<Text> ("FpsText", fps.transform, true);
		ArrowControl arrow = Add<ArrowControl> ("Arrow", level.transform);
		arrow.arrow = new Material ();
		arrow.offsetSpeed = 0.4f;
		BuoyGroupControl buoys = Add<BuoyGroupControl> ("Buoys", level.transform);
		buoys.cubeRendes = new[] { Add<MeshRenderer> ("Cube1", buoys.transform), Add<MeshRenderer> ("Cube2", buoys.transform) };

		level.SetActive (true);
		ready.GetElements ();

		// The game's calls: the boat is loaded, the camera follows it, the countdown starts.
		BoatLoader.GetInstance ().LoadBoat ();
		DW_BoatController player = DW_BoatController.GetSingle ();
		follow.target = player.transform;
		// The countdown starts only after the boat exists and the camera has its target. The
		// report shows the lights as off while their parent's x scale is 0; otherwise it prints
		// one G or R per lamp.
		ready.InitTrafficLightShowDelay (0.5f);

		float speed = 0, climb = 0;
		for (int frame = 1; frame <= 450; frame++) {
			float t = frame * dt;
			// The host's physics: the motor drives the boat forward, steering turns it, one jump at 6 s.
			player.motodir = TimeManager.scale > 0 ? 1 : 0;
			// Sin of the time already lies in -1..1, so steering swings between full right and
			// full left about every 3.14 s.
			player.ctrldir = Mathf.Clamp ((float)Math.Sin (t), -1, 1);
			// Speed moves toward the motor's target at 3 units a second, scaled by time scale.
			// While the scale is 0 it does not change, and the motor input is 0 then as well. From
			// rest, a top speed of 12 is reached after 4 s of running time.
			speed = Mathf.MoveTowards (speed, player.maxRigidbodyVelocity * player.motodir, 3 * dt * TimeManager.scale);
			// Full steering turns the boat 20 degrees a second about the vertical axis.
			player.transform.rotation = player.transform.rotation * Quaternion.Euler (0, player.ctrldir * 20 * Time.deltaTime, 0);
			// At frame 300 (t = 6 s) the boat is thrown upward at 4 a second. While it is above y
			// = 0, each frame takes 0.196 off its climb, so it peaks after about 20 frames, about
			// 0.82 high, and lands after about 41 frames, when climb resets to 0.
			climb = frame == 300 ? 4 : player.transform.position.y > 0 ? climb - 9.8f * dt : 0;
			Rigidbody body = player.rigidbody;
			body.velocity = player.transform.forward * speed + Vector3.up * climb;
			// Scaling by the time scale keeps the boat in place while the race is frozen.
			player.transform.position += body.velocity * dt * TimeManager.scale;
			speedInfo.SetSpeed (body.velocity.magnitude);
			if (frame == 250)
				follow.ChangeCameraByNameWithFade ("Camera2", 0.5f);
			// Inputs and the speedometer are set before the frame runs, so the scripts updating in
			// it see this frame's values.
			Frame (dt);
			if (frame % 50 == 0)
				Console.WriteLine ("t={0}s lights={1} scale={2} buttons={3} speed={4:F2} fill={5:F3} camera={6} {7} boat={8} area={9} spray={10} {11}",
					frame / 50, ready.lightsParent.localScale.x == 0 ? "off" : string.Concat (ready.trafficeLights.Select (l => l.sprite == ready.greenLightSprite ? "G" : "R")),
					TimeManager.scale, run.controlButtons [0].enabled, speed, speedInfo.fillSlot.fillAmount, follow.cameraName,
					follow.transform.position, player.transform.position, area.transform.position, player.GetComponentInChildren<ParticleSystem> ().isPlaying, fps.fpsText.text);
		}
		BoatAccelerationTimeCounter counter = player.GetComponent<BoatAccelerationTimeCounter> ();
		Console.WriteLine ("top speed reached after {0:F2}s; paddle speed {1:F2}; steering Dir {2:F2}, Moto {3:F2}; spray sound played: {4}",
			counter.useTime, player.GetComponent<BoatAnimatorControl> ().targetSpeed, player.GetComponentInChildren<Animator> ().GetFloat ("Dir"),
			player.GetComponentInChildren<Animator> ().GetFloat ("Moto"), main.sounds [0].isPlaying);
		BoatPainter boatPainter = player.GetComponent<BoatPainter> ();
		// The report prints the painter's colour index and the hull material's colour after this
		// step.
		boatPainter.NextPaint ();
		Console.WriteLine ("painted colour {0}: {1}; arrow offset {2}; buoy cubes shown: {3}", boatPainter.currentColorIndex,
			hull.sharedMaterials [0].GetColor ("_MainColor"), arrow.arrow.mainTextureOffset, buoys.cubeRendes [0].enabled);
		player.GetComponent<RagDollControl> ().ShowDoll (player.rigidbody.velocity * 0.5f);
		Console.WriteLine ("crash: doll shown at {0} with velocity {1}", player.GetComponent<RagDollControl> ().dollGirl.transform.position,
			player.GetComponent<RagDollControl> ().dollGirl.velocity);
	}

	static HighScoreItem Row (string name, Transform parent, float y)
	{
		HighScoreItem row = Add<HighScoreItem> (name, parent, true);
		row.transform.localPosition = new Vector3 (0, y, 0);
		row.rankId = Add<Image> ("Rank", row.transform, true);
		row.rankNameTextMesh = Add<Text> ("Name", row.transform, true);
		row.rankScoreTextMesh = Add<Text> ("Score", row.transform, true);
		row.specialFrame = Add<Image> ("Frame", row.transform, true);
		row.infoRoot = Node ("Info", row.transform, true).transform as RectTransform;
		row.flashStarParticleSystem = new[] { Add<ParticleSystem> ("Stars", row.transform) };
		row.specialTween = new UITween[0];
		return row;
	}

	public static void Menu (float dt)
	{
		Console.WriteLine ("== Menu: gamecover");
		// There is no delay, so the scene loads at once: the race's root objects are destroyed,
		// and Main's object is kept.
		Loading.LoadScene ("gamecover", LoadingType.Normal);
		PlayerPrefs.SetInt (FreeModeControl.unlockFreeModeKey, 1);
		// Three saved records in "name|score" form fill slots 0 to 2. Slots 3 and 4 were never
		// written, so the saved report shows whatever saving the new record put there, or empty
		// strings.
		string[] saved = { "Ann|300", "Bob|200", "Cid|120" };
		for (int i = 0; i < saved.Length; i++)
			PlayerPrefs.SetString (PlayPrefKeys.HighScore (i), saved [i]);

		GameObject menu = Node ("Menu", null, true);
		HighScore highScore = Add<HighScore> ("HighScore", menu.transform, true);
		highScore.gameObject.AddComponent<UITween> ().tweenName = "HighScore";
		highScore.itemsParent = Node ("Items", highScore.transform, true);
		highScore.itemsParent.AddComponent<GridLayoutGroup> ();
		highScore.itemsGroupRectTransfrom = highScore.itemsParent.transform as RectTransform;
		for (int i = 0; i < 10; i++) {
			// Ten rows are stacked 60 apart, from local y 0 down to -540, with rank sprites named
			// 1 to 10.
			Row ("Row", highScore.itemsParent.transform, -60 * i);
			highScore.itemRankSprite.Add (Sprite ((i + 1).ToString ()));
		}
		// As built, the special row at local y 200 sits above all ten rows; the report sorts rows
		// by local y, highest first, and takes five.
		highScore.specialItem = Row ("Special", highScore.transform, 200);
		highScore.specialItemRectTransform = highScore.specialItem.transform as RectTransform;
		highScore.closeRectTransform = Node ("Close", highScore.transform, true).transform as RectTransform;
		GameCoins coins = Add<GameCoins> ("Coins", menu.transform, true);
		coins.addCoinButton = Add<Button> ("AddCoin", coins.transform, true);
		coins.addCoinButton.gameObject.SetActive (false);
		menu.SetActive (true);
		highScore.GetItems ();

		// A race has just ended with 250 points: the game places the record, then the menu shows the table.
		highScore.currentHighScoreRecordList = highScore.LoadModeHighScore ();
		// With saved scores of 300, 200 and 120, a score of 250 lies between the first two; the
		// report prints the returned index plus one as the row.
		int index = highScore.NewModeHighScoreIndex (250);
		highScore.FillNewHighScoreRecord (highScore.CreateCurrentNewRecord ("You", 250), index);
		HighScore.SaveNewRecordIndex (index);
		highScore.Show ();
		Frames (200, dt);
		Console.WriteLine ("high scores (new record at row {0}):", index + 1);
		foreach (HighScoreItem row in highScore.items.Concat (new[] { highScore.specialItem }).OrderByDescending (r => r.transform.localPosition.y).Take (5))
			Console.WriteLine ("  rank {0,-2} {1,-4} {2,-4} y={3}", row.rankId.sprite.name, row.rankNameTextMesh.text, row.rankScoreTextMesh.text, row.transform.position.y);
		Console.WriteLine ("saved: {0}", string.Join (", ", Enumerable.Range (0, 5).Select (i => PlayerPrefs.GetString (PlayPrefKeys.HighScore (i)))));

		// The store, made from its prefab when the menu's store button calls ShowStore.
		GameObject storePrefab = Prefab ("StoreControl", typeof(RectTransform));
		StoreControl store = storePrefab.AddComponent<StoreControl> ();
		store.itemsParent = Node ("Items", storePrefab.transform, true);
		store.stateInCurrentWhenComeFromUIMenu = true;
		store.hotCount = 2;
		// Ids, coin counts, prices and item types are parallel arrays over the four items.
		store.itemsIds = new[] { "coins.small", "coins.noads", "boat.2", "coins.big" };
		store.coinCounts = new[] { 1000, 5000, 2, 20000 };
		store.prices = new[] { 0.99f, 2.99f, 1.99f, 9.99f };
		store.itemTypes = new List<StoreItemType> { StoreItemType.CoinAndLittleGun, StoreItemType.CoinAndRemoveAds, StoreItemType.UnlockCar, StoreItemType.CoinAndLittleGun };
		List<Sprite> font = "0123456789.$".Select (c => Sprite (c.ToString ())).ToList ();
		for (int i = 0; i < 4; i++) {
			StoreItem item = Add<StoreItem> ("Item", store.itemsParent.transform, true);
			item.item = Add<Image> ("Background", item.transform, true);
			item.coinCountText = Add<Text> ("Coins", item.transform, true);
			item.priceText = Add<Text> ("Price", item.transform, true);
			item.priceImageNumberText = Add<ImageNumberFont> ("PriceImage", item.transform, true);
			item.priceImageNumberText.fontSprites = font;
			// ImageNumberFont fills these six images in order, skips characters it has no sprite
			// for, and hides any images left over.
			for (int c = 0; c < 6; c++)
				item.priceImageNumberText.charImages.Add (Add<Image> ("Char", item.priceImageNumberText.transform, true));
			item.hot = Add<Image> ("Hot", item.transform, true);
			store.itemsBgs.Add (Sprite ("item" + (4 - i)));
		}
		store.GetItems ();
		store.FillItemInfo ();
		// Resources.Load finds assets by this path.
		AddResource ("Prefab/StoreControl", storePrefab);

		StoreControl.ShowStore ();
		StoreControl shown = UnityEngine.Object.FindObjectOfType<StoreControl> ();
		Frame (dt);
		Console.WriteLine ("store from {0}:", shown.preGameScene);
		foreach (StoreItem item in shown.items)
			Console.WriteLine ("  {0} {1,-16} {2,-6} coins {3,-5} price {4} (image font {5}) hot={6}", item.name, item.itemType, item.item.sprite.name,
				item.coinCountText.text, item.priceText.text, item.priceImageNumberText.text, item.hot.gameObject.activeSelf);
		// Main's coin count was read from the saved coin key in Awake, where nothing had saved
		// one, so it began at 0; the next print shows whether this purchase changed it.
		shown.items [0].OnBuyItem ();
		Console.WriteLine ("coins after an unpaid purchase: {0}", Main.GetSingle ().gameCoins);
		shown.Hide ();
		Console.WriteLine ("store hidden in place: {0}; add-coin button shown: {1}", !shown.gameObject.activeSelf, coins.addCoinButton.gameObject.activeSelf);

		// The special offer on the menu: shown every second visit; this is the second.
		PlayerPrefs.SetInt (SpecialOfferType.CoinAndRemoveAds.ToString () + typeof(SpecialOffer).ToString (), 1);
		GameObject offerItem = Prefab ("SpecialOfferItem", typeof(RectTransform));
		offerItem.AddComponent<StoreItem> ().itemType = StoreItemType.SpecialOffer;
		// The visit count is kept under the offer type's name followed by SpecialOffer's type
		// name, the key seeded above with 1.
		SpecialOffer offer = Add<SpecialOffer> ("SpecialOfferFrame", menu.transform, true);
		offer.gameObject.AddComponent<Image> ();
		offer.showInterval = 2;
		offer.specialOfferStoreItemPrefab = offerItem;
		offer.gameObject.SetActive (true);
		Frame (dt);
		Console.WriteLine ("special offer: showing {0}, item placed: {1}, frame alpha {2}", offer.currentShouCount,
			offer.specialOfferStoreItem != null && offer.specialOfferStoreItem.transform.parent == offer.transform, offer.GetComponent<Image> ().color.a);
	}
}
