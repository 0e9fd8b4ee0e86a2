/*
 * Checks the race scene's components: boat property access, rag doll, frame-rate display, camera
 * follow, speed gauge, start countdown, paddle and steering animation, spray, boat loading and
 * painting, unlock prices and buoy layout. Most tests build a boat through Boat, which registers
 * it with SetSingle so components needing the boat find it without a reference. Each test then
 * steps fixed frames of dt and compares positions, angles and fill amounts with values worked out
 * from the settings. Sound tests go through MainWithSound, so the sound flag is in PlayerPrefs
 * before Main starts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineHost;

public class RaceTests : SceneTest {
	/// <summary>
	/// Gives the boat a Rigidbody and a Body child before registering it with SetSingle.
	/// </summary>
	static DW_BoatController Boat(float maxVelocity = 10) {
		DW_BoatController boat = Add<DW_BoatController>("Boat");
		boat.maxRigidbodyVelocity = maxVelocity;
		On<Rigidbody>(boat.gameObject);
		boat.body = Node("Body", boat.transform).transform;
		DW_BoatController.SetSingle(boat);
		return boat;
	}

	[Fact]
	public void PropertyAccessorReadsAndSetsOneAxis() {
		GameObject parent = Node("Parent");
		// A parent at x 1 plus a local x of 2 gives a world x of 3. A local y rotation of 370
		// reads back as 10, wrapped into 0–360. Without a Rigidbody, setting ZVelocity has no
		// effect and it reads 0; once a body is added, the write lands in the body's velocity.
		parent.transform.position = new Vector3(1, 0, 0);
		PropertyAccessor accessor = Add<PropertyAccessor>("Accessor", parent.transform);
		accessor.XLocalPosition = 2;
		Assert.Equal(3, accessor.XPosition, 4);
		accessor.YLocalRotation = 370;
		Assert.Equal(10, accessor.YLocalRotation, 3);
		accessor.ZVelocity = 4;
		Assert.Equal(0, accessor.ZVelocity, 4);
		Rigidbody body = On<Rigidbody>(accessor.gameObject);
		accessor.ZVelocity = 4;
		Assert.Equal(new Vector3(0, 0, 4), body.velocity);
	}

	[Fact]
	public void RagDollShowsTheDollWithItsVelocity() {
		// GetDollColliders is called on the prefab before cloning, and the clone's dollColliders
		// has the head collider at index 0. The clone disables that collider at once and hides the
		// doll after one frame. ShowDoll turns both on, detaches the doll to the scene root, gives
		// it the passed velocity and hides the rider.
		GameObject prefab = Prefab("Boat");
		RagDollControl template = On<RagDollControl>(prefab);
		template.actionGirlObject = Node("Rider", prefab.transform);
		template.dollGirl = Add<Rigidbody>("Doll", prefab.transform);
		Add<SphereCollider>("Head", template.dollGirl.transform);
		template.GetDollColliders();
		RagDollControl ragDoll = ((GameObject)Object.Instantiate(prefab)).GetComponent<RagDollControl>();
		Collider head = ragDoll.dollColliders[0];
		Assert.False(head.enabled);
		Frame(dt);
		Assert.False(ragDoll.dollGirl.gameObject.activeSelf);
		ragDoll.ShowDoll(new Vector3(0, 2, 5));
		Assert.True(head.enabled && ragDoll.dollGirl.gameObject.activeSelf && ragDoll.dollGirl.transform.parent == null);
		Assert.Equal(new Vector3(0, 2, 5), ragDoll.dollGirl.velocity);
		Assert.False(ragDoll.actionGirlObject.activeSelf);
	}

	[Fact]
	public void ShowFpsShowsTheMeanFrameRateEachInterval() {
		ShowFps fps = Add<ShowFps>("Fps", null, true);
		fps.fpsText = Add<Text>("Text", fps.transform, true);
		fps.gameObject.SetActive(true);
		// The first frame runs at time scale 0. After that, 12 frames of 0.04 s set no text, and
		// the 13th shows FPS25.00 because 1 / 0.04 = 25 frames per second.
		Time.timeScale = 0;
		Frame(0.04f);
		Time.timeScale = 1;
		Frames(12, 0.04f);
		Assert.Null(fps.fpsText.text);
		Frame(0.04f);
		Assert.Equal("FPS25.00", fps.fpsText.text);
	}

	[Fact]
	public void ShowFpsDeactivatesWhenOffOrWithoutText() {
		// Turning showFps off deactivates the object, and a missing fpsText leaves the object
		// inactive or the component disabled.
		ShowFps off = Add<ShowFps>("Off");
		off.showFps = false;
		ShowFps noText = Add<ShowFps>("NoText");
		off.gameObject.SetActive(true);
		noText.gameObject.SetActive(true);
		Frame(dt);
		Assert.False(off.gameObject.activeSelf);
		Assert.False(noText.gameObject.activeSelf || noText.enabled);
	}

	[Fact]
	public void SmoothFollowSitsBehindAndAboveItsTarget() {
		// After a 90° yaw the target faces +x, so behind it is -x. The rig settles 10 units back
		// and 5 up at (-9, 5, 2), faces the target and places AnchorPoint at positionOffset. 200
		// frames give damping 5 four seconds to settle.
		Transform target = Node("Target").transform;
		target.position = new Vector3(1, 0, 2);
		target.eulerAngles = new Vector3(0, 90, 0);
		SmoothFollow follow = Add<SmoothFollow>("Rig");
		Transform anchor = Node("AnchorPoint", follow.transform).transform;
		follow.target = target;
		follow.rotationDamping = follow.heightDamping = 5;
		follow.positionOffset = new Vector3(0, 1, 0);
		follow.gameObject.SetActive(true);
		Frames(200, dt);
		Near(new Vector3(-9, 5, 2), follow.transform.position);
		Near((target.position - follow.transform.position).normalized, follow.transform.forward);
		Near(follow.positionOffset, anchor.localPosition);
	}

	[Fact]
	public void SmoothFollowSwitchesCameraPresets() {
		SmoothFollow follow = Add<SmoothFollow>("Rig");
		// An unknown name logs a message and returns false. With a 0.5 s fade, distance is still 4
		// after 20 frames (0.4 s), and by 30 frames (0.6 s) the camera has switched to Far with
		// distance 20. FreashCameraData replaces the Near preset, so selecting Near again gives
		// distance 7.
		follow.cameraList = new List<SmoothFollowData> { new SmoothFollowData { name = "Near", distance = 4 }, new SmoothFollowData { name = "Far", distance = 20 } };
		follow.gameObject.SetActive(true);
		Assert.Contains("没有这个名字的摄像头.", Log(() => Assert.False(follow.ChangeCameraByName("None"))));
		Assert.True(follow.ChangeCameraByName("Near"));
		Assert.Equal(4, follow.distance);
		follow.ChangeCameraByNameWithFade("Far", 0.5f);
		Frames(20, dt);
		Assert.Equal(4, follow.distance);
		Frames(10, dt);
		Assert.Equal("Far", follow.cameraName);
		Assert.Equal(20, follow.distance);
		follow.FreashCameraData("Near", new SmoothFollowData { name = "Near", distance = 7 });
		follow.ChangeCameraByName("Near");
		Assert.Equal(7, follow.distance);
	}

	[Fact]
	public void SpeedInfoMovesFillAndNeedleTowardTheSpeed() {
		// The level's speedMaxValue of 20 sets the gauge range. 10.0049 / 20 = 0.500245 is
		// asserted as exactly 0.5, so the target comes out rounded.
		Add<LevelTimeManager>("Level").gameObject.SetActive(true);
		LevelTimeManager.GetInstance().speedMaxValue = 20;
		SpeedInfo info = Add<SpeedInfo>("Speed", null, true);
		info.fillSlot = Add<Image>("Fill", info.transform, true);
		info.pointer = Node("Needle", info.transform, true).transform as RectTransform;
		info.pointerRotationLimit = new Vector2(90, -90);
		info.fillSpeed = 2;
		info.gameObject.SetActive(true);
		Frame(dt);
		// At fillSpeed 2 the fill rises by 2 × 0.2 s = 0.4 over 10 frames, then stops at the 0.5
		// target instead of going on to 0.8. The needle maps fill onto the 90 to -90 limits: 90 +
		// 0.4 × (-180) = 18°. Ten frames after SetSpeed(0), the fill is 0.3.
		info.SetSpeed(10.0049f);
		Assert.Equal(0.5f, info.targetFillAmount);
		Frames(10, dt);
		Assert.Equal(0.4f, info.fillSlot.fillAmount, 3);
		Assert.Equal(18, info.pointer.localEulerAngles.z, 2);
		Frames(10, dt);
		Assert.Equal(0.5f, info.fillSlot.fillAmount, 3);
		info.SetSpeed(0);
		Frames(10, dt);
		Assert.Equal(0.3f, info.fillSlot.fillAmount, 3);
	}

	[Fact]
	public void SpeedInfoTakesMaxSpeedFromTheBoat() {
		// With maxRigidbodyVelocity 12 on the registered boat, useShipMaxSpeed gives the gauge a
		// maxSpeed of 17 after the first frame.
		Boat(12);
		SpeedInfo info = Add<SpeedInfo>("Speed");
		info.useShipMaxSpeed = true;
		info.gameObject.SetActive(true);
		Frame(dt);
		Assert.Equal(17, info.maxSpeed);
	}

	[Fact]
	public void GetReadyCountsDownWhileTimeIsFrozen() {
		MainWithSound(true);
		// The button starts disabled so that its re-enabling at the end can be seen.
		// InitTrafficLightShowDelay(3) sets Time.timeScale to 0 at once, yet the lights still
		// advance frame by frame: the first is green by 155 frames (3.1 s), the second by 235 (4.7
		// s) and the third by 275 (5.5 s), with the red sound playing and TimeManager.scale at 0.
		// By 305 frames (6.1 s) the lights have shrunk to zero, time runs at scale 1 and the
		// button is enabled.
		GameRunCtrl run = Add<GameRunCtrl>("Run");
		run.controlButtons.Add(Add<Button>("Button", run.transform, true));
		run.controlButtons[0].enabled = false;
		GetReady ready = Add<GetReady>("Ready", null, true);
		ready.lightsParent = Node("Lights", ready.transform, true).transform;
		for (int i = 0; i < 3; i++)
			Add<Image>("Lamp", Add<LayoutElement>("Light", ready.lightsParent, true).transform, true);
		ready.redLightSprite = new Sprite();
		ready.greenLightSprite = new Sprite();
		ready.redLightSound = Add<AudioSource>("Red", ready.transform);
		ready.greenLightSound = Add<AudioSource>("Green", ready.transform);
		ready.lightElements = new List<LayoutElement>();
		ready.trafficeLights = new List<Image>();
		run.gameObject.SetActive(true);
		ready.gameObject.SetActive(true);
		ready.GetElements();
		ready.InitTrafficLightShowDelay(3);
		Assert.Equal(0, Time.timeScale);
		System.Func<string> lights = () => string.Concat(ready.trafficeLights.ConvertAll(l => l.sprite == ready.greenLightSprite ? "G" : "R"));
		Frames(155, dt);
		Assert.Equal("GRR", lights());
		Assert.True(ready.greenLightSound.isPlaying && !ready.greenLightSound.mute);
		Frames(80, dt);
		Assert.Equal("GGR", lights());
		Frames(40, dt);
		Assert.Equal("GGG", lights());
		Assert.True(ready.redLightSound.isPlaying);
		Assert.Equal(0, TimeManager.scale);
		Frames(30, dt);
		Assert.Equal(Vector3.zero, ready.lightsParent.localScale);
		Assert.Equal(1, Time.timeScale);
		Assert.True(run.controlButtons[0].enabled);
	}

	[Fact]
	public void SoundsStayMutedWhenSoundIsOff() {
		// With sound off the green light sound is muted, and BeginSpray with no particle systems
		// leaves Main's spray sound stopped.
		Main main = MainWithSound(false);
		GetReady ready = Add<GetReady>("Ready");
		ready.greenLightSound = Add<AudioSource>("Green", ready.transform);
		ready.PlayGreenLightSound();
		Assert.True(ready.greenLightSound.mute);
		BoatJumSprayWater spray = Add<BoatJumSprayWater>("Spray");
		spray.waterSpray = new List<ParticleSystem>();
		spray.BeginSpray();
		Assert.False(main.sounds[0].isPlaying);
	}

	[Fact]
	public void ArrowScrollsWrapsAndIsRestored() {
		ArrowControl arrow = Add<ArrowControl>("Arrow");
		// The asserted 0.95 after 5 frames equals 0.8 + 1.5 × 0.1 s. The offset wraps past 1 and
		// reads 0.03 three frames later, and deactivating the object restores the starting 0.8.
		arrow.arrow = new Material { mainTextureOffset = new Vector2(0, 0.8f) };
		arrow.offsetSpeed = 1.5f;
		On<ArrowControl>(arrow.gameObject).arrow = arrow.arrow;
		arrow.gameObject.SetActive(true);
		Frames(5, dt);
		Assert.Equal(0.95f, arrow.arrow.mainTextureOffset.y, 4);
		Frames(3, dt);
		Assert.Equal(0.03f, arrow.arrow.mainTextureOffset.y, 4);
		arrow.gameObject.SetActive(false);
		Assert.Equal(0.8f, arrow.arrow.mainTextureOffset.y);
	}

	[Fact]
	public void AccelerationTimeCountsUntilNearTopSpeed() {
		// Top speed is 10. Ten frames at speed 5 followed by 9.6, which is 96% of top speed, end
		// the count with useTime 0.2 s, the span spent at speed 5.
		DW_BoatController boat = Boat(10);
		BoatAccelerationTimeCounter counter = On<BoatAccelerationTimeCounter>(boat.gameObject);
		counter.targetBoat = boat;
		boat.gameObject.SetActive(true);
		boat.rigidbody.velocity = new Vector3(0, 0, 5);
		Frames(10, dt);
		boat.rigidbody.velocity = new Vector3(0, 0, 9.6f);
		Frames(10, dt);
		Assert.False(counter.inCount);
		Assert.Equal(0.2f, counter.useTime, 4);
	}

	[Fact]
	public void PaddleSpeedFollowsShipSpeedAndBodyLeans() {
		// The trigger collider, disabled by the test, is enabled again between frames 10 and 12.
		// With speedRange 3 to 9, a speed of 1 gives a target of 0.6 and a speed of 12 gives 0.4.
		// ctrldir 2 leans the body only by the maxRotationOffset of 10°, and the high rotation
		// speed gets it there in one frame.
		DW_BoatController boat = Boat();
		BoatAnimatorControl paddles = On<BoatAnimatorControl>(boat.gameObject);
		paddles.targetBoatControl = boat;
		paddles.shipRigidBody = boat.rigidbody;
		paddles.speedRange = new Vector2(3, 9);
		paddles.maxAnimatorSpeed = 1;
		paddles.percentRangeValue = 5;
		paddles.triggerCollider = On<BoxCollider>(boat.gameObject);
		paddles.triggerCollider.enabled = false;
		paddles.targetBodyTransform = boat.body;
		paddles.maxRotationOffset = 10;
		paddles.bodyRotationSpeed = 1000;
		boat.gameObject.SetActive(true);
		Frames(10, dt);
		Assert.False(paddles.triggerCollider.enabled);
		Frames(2, dt);
		Assert.True(paddles.triggerCollider.enabled);
		boat.rigidbody.velocity = new Vector3(0, 0, 1);
		boat.ctrldir = 2;
		Frame(dt);
		Assert.Equal(0.6f, paddles.targetSpeed, 4);
		Assert.Equal(10, boat.body.localEulerAngles.z, 3);
		boat.rigidbody.velocity = new Vector3(0, 0, 12);
		Frame(dt);
		Assert.Equal(0.4f, paddles.targetSpeed, 4);
		Collider rock = Add<BoxCollider>("Rock");
		// SendMessage calls the boat's trigger handlers directly, without any physics contact.
		// While the rock is inside, the target speed is 1, and after exit it returns to 0.4.
		boat.SendMessage("OnTriggerEnter", rock);
		Frame(dt);
		Assert.Equal(1, paddles.targetSpeed);
		boat.SendMessage("OnTriggerExit", rock);
		Frame(dt);
		Assert.Equal(0.4f, paddles.targetSpeed, 4);
	}

	[Fact]
	public void AreaTriggerFollowsTheBodyOnTheWaterLine() {
		// The area trigger copies the body's x and z and keeps y at the water line, 0.
		DW_BoatController boat = Boat();
		BoatAreaTrigger area = Add<BoatAreaTrigger>("Area");
		area.areaColliderTrigger = On<SphereCollider>(area.gameObject);
		area.gameObject.SetActive(true);
		boat.body.position = new Vector3(3, 2, 4);
		Frame(dt);
		Assert.Equal(new Vector3(3, 0, 4), area.transform.position);
	}

	[Fact]
	public void SprayStartsWhenTheHullLandsAfterAJump() {
		// The boat climbs to y 1.5 and then comes down at y -0.5, falling at 3. The landing starts
		// the spray and Main's sound, sets y to -0.1 and drops the vertical velocity while keeping
		// the forward 2. Six more frames, 0.12 s, pass the sprayTime of 0.1 s, and the spray has
		// stopped.
		Main main = MainWithSound(true);
		DW_BoatController boat = Boat();
		BoatJumSprayWater spray = Add<BoatJumSprayWater>("Spray", boat.transform);
		spray.waterSprayPosition = new Vector2(0, 1);
		spray.sprayTime = 0.1f;
		spray.waterSpray = new List<ParticleSystem> { On<ParticleSystem>(spray.gameObject) };
		boat.gameObject.SetActive(true);
		Frame(dt);
		boat.transform.position = new Vector3(0, 1.5f, 0);
		Frame(dt);
		boat.transform.position = new Vector3(0, -0.5f, 0);
		boat.rigidbody.velocity = new Vector3(0, -3, 2);
		Frame(dt);
		Assert.True(spray.waterSpray[0].isPlaying && main.sounds[0].isPlaying);
		Assert.Equal(-0.1f, boat.transform.position.y, 4);
		Assert.Equal(new Vector3(0, 0, 2), boat.rigidbody.velocity);
		Frames(6, dt);
		Assert.False(spray.waterSpray[0].isPlaying);
	}

	[Fact]
	public void BoatLoaderLoadsTheChosenBoatAndSavesItsPlace() {
		// nowBoatIndex 5 has no matching prefab in a list of one, and LoadBoat resets it to 0.
		// FillBoatInfo writes the list values into the prefab, giving rotation limits (40, 90).
		Main main = MainWithSound(true);
		main.nowBoatIndex = 5;
		GameObject prefab = Prefab("Boat");
		DW_BoatController template = On<DW_BoatController>(prefab);
		template.body = Node("Body", prefab.transform).transform;
		On<BoatPainter>(prefab);
		BoatLoader loader = Add<BoatLoader>("Loader");
		loader.boatPrefabs = new[] { template };
		loader.maxRigidbodyVelocityList.Add(12);
		loader.maxMovementSpeedList.Add(30);
		loader.minRotationList.Add(40);
		loader.maxRotationList.Add(90);
		loader.FillBoatInfo();
		Assert.Equal(new Vector2(40, 90), template.rotationSPeedLimit);
		// The saved loader pose is used by LoadBoat. The loader destroys itself, and the new boat
		// becomes the singleton with velocity limit 12, its body set to its own Body child, at (1,
		// 0, 2). LoadBoatLoaderTransform then puts the same pose on another transform.
		loader.transform.position = new Vector3(1, 0, 2);
		loader.transform.eulerAngles = new Vector3(0, 90, 0);
		BoatLoader.SaveBoadLoaderTransform(loader.transform);
		loader.gameObject.SetActive(true);
		BoatLoader.GetInstance().LoadBoat();
		DW_BoatController boat = DW_BoatController.GetSingle();
		Assert.Equal(0, main.nowBoatIndex);
		Assert.True(boat != template && boat.gameObject.activeInHierarchy && loader == null);
		Assert.Equal(12, boat.maxRigidbodyVelocity);
		Assert.Equal(boat.transform.Find("Body"), boat.body);
		Near(new Vector3(1, 0, 2), boat.transform.position);
		Transform other = Node("Other").transform;
		BoatLoader.LoadBoatLoaderTransform(ref other);
		Near(new Vector3(1, 0, 2), other.position);
		Assert.Equal(90, other.eulerAngles.y, 3);
	}

	[Fact]
	public void RockerAndSteeringTurnWithTheBoatInput() {
		// The steering transform turns 0.5 × 30 = 15° in y and the rocker turns 1 × 20 = 20° in x.
		// The animator receives the raw inputs as Dir and Moto.
		DW_BoatController boat = Boat();
		Animator animator = Add<Animator>("Rider", boat.transform);
		BoatSteerAnimation steer = On<BoatSteerAnimation>(boat.gameObject);
		steer.targetBoat = boat;
		steer.targetAnimator = animator;
		steer.steerAngleTransform = Node("Steer", boat.transform).transform;
		steer.maxOffset = new Vector3(0, 30, 0);
		BoatMotoRockerAnimation rocker = On<BoatMotoRockerAnimation>(boat.gameObject);
		rocker.targetBoat = boat;
		rocker.targetAnimator = animator;
		rocker.steerAngleTransform = Node("Rocker", boat.transform).transform;
		rocker.maxOffset = new Vector3(20, 0, 0);
		boat.gameObject.SetActive(true);
		boat.ctrldir = 0.5f;
		boat.motodir = 1;
		Frame(dt);
		Assert.Equal(15, steer.steerAngleTransform.localEulerAngles.y, 3);
		Assert.Equal(20, rocker.steerAngleTransform.localEulerAngles.x, 3);
		Assert.Equal(0.5f, animator.GetFloat("Dir"));
		Assert.Equal(1, animator.GetFloat("Moto"));
	}

	/// <summary>
	/// Sets up three colours with only the first unlocked; boatIndex 2 makes the PlayerPrefs keys
	/// start with 2.
	/// </summary>
	static BoatPainter Painter() {
		BoatPainter painter = Add<BoatPainter>("Boat");
		painter.boatRenders = new[] { On<MeshRenderer>(painter.gameObject) };
		painter.boatRenders[0].sharedMaterials = new[] { new Material() };
		painter.boatColors = new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) };
		painter.boatColorsUnlockFlag = new[] { true, false, false };
		painter.boatIndex = 2;
		return painter;
	}

	[Fact]
	public void BoatPainterPaintsAndSavesTheColour() {
		// The saved colour index 1 paints green after the first frame, and the saved flag unlocks
		// colour 2. Two NextPaint calls go 1 → 2 → 0, wrapping round to red and saving 0.
		Add<GameRunCtrl>("Run").gameObject.SetActive(true);
		PlayerPrefs.SetInt("2CurrentColorIndex", 1);
		PlayerPrefs.SetInt("2boatColorsUnlockFlag2", 1);
		BoatPainter painter = Painter();
		painter.gameObject.SetActive(true);
		Frame(dt);
		Assert.Equal(new Color(0, 1, 0), painter.boatRenders[0].sharedMaterials[0].GetColor("_MainColor"));
		Assert.True(painter.GetBoatColorUnlock(2));
		painter.NextPaint();
		painter.NextPaint();
		Assert.Equal(0, PlayerPrefs.GetInt("2CurrentColorIndex", -1));
		Assert.Equal(new Color(1, 0, 0), painter.boatRenders[0].sharedMaterials[0].GetColor("_MainColor"));
		painter.SetBoatColorUnlock(1);
		Assert.Equal(1, PlayerPrefs.GetInt("2boatColorsUnlockFlag1"));
	}

	[Fact]
	public void BoatPainterIgnoresOrClampsIndicesOutOfRange() {
		// Paint ignores 3 and -1, which lie outside the three colours, and keeps index 1.
		// SetBoatColorIndex clamps 9 to 2, and a negative index reads as unlocked.
		BoatPainter painter = Painter();
		painter.Paint(1);
		painter.Paint(3);
		painter.Paint(-1);
		Assert.Equal(1, painter.currentColorIndex);
		painter.SetBoatColorIndex(9);
		Assert.Equal(2, painter.GetBoatColorIndex());
		Assert.True(painter.GetBoatColorUnlock(-4));
	}

	/// <summary>
	/// Registers the prices prefab under BoatUnlockPrices for GetInstance to load: costs of 0, 100
	/// and 500, only boat 0 unlocked, and a death interval of 3.
	/// </summary>
	static BoatUnlockPrices Prices() {
		GameObject prefab = Prefab("BoatUnlockPrices");
		BoatUnlockPrices prices = On<BoatUnlockPrices>(prefab);
		prices.boatUnlockCoins = new List<int> { 0, 100, 500 };
		prices.boatUnlockFlag = new List<bool> { true, false, false };
		prices.boatNames = new List<string> { "Duck", "Shark", "Whale" };
		prices.deathCountEvery = 3;
		AddResource("BoatUnlockPrices", prefab);
		return BoatUnlockPrices.GetInstance();
	}

	[Fact]
	public void BoatUnlockPricesKeepsUnlocksAndPrices() {
		// The saved flag for boat 1 is merged in, leaving only boat 2 locked, at 500. With 400
		// nothing can be bought (-1), and with 500 boat 2 can. Name index 3 is past the list and
		// gives an empty string.
		PlayerPrefs.SetInt("1boatUnlockFlag", 1);
		BoatUnlockPrices prices = Prices();
		Assert.Equal(new List<bool> { true, true, false }, prices.boatUnlockFlag);
		Assert.Equal(-1, prices.HasEnouthCashToBuyNewBoat(400));
		Assert.Equal(2, prices.HasEnouthCashToBuyNewBoat(500));
		Assert.Equal("Whale", prices.GetBoatName(2));
		Assert.Equal(string.Empty, prices.GetBoatName(3));
		Assert.Equal(2, prices.checkLastUnlockCar(2));
		prices.UnlockBoat(2);
		Assert.Equal(1, PlayerPrefs.GetInt("2boatUnlockFlag"));
	}

	[Fact]
	public void BoatUnlockPricesOffersABoatEveryFewDeaths() {
		// At level 4, checkLastUnlockCar(2) gives 0 here. The third death returns true, and once
		// every boat is unlocked, none of the next three deaths does.
		MainWithSound(true).nowlevel = 4;
		BoatUnlockPrices prices = Prices();
		Assert.Equal(0, prices.checkLastUnlockCar(2));
		Assert.False(prices.RecordDeath());
		Assert.False(prices.RecordDeath());
		Assert.True(prices.RecordDeath());
		prices.UnlockBoat(1);
		prices.UnlockBoat(2);
		Assert.False(prices.RecordDeath() || prices.RecordDeath() || prices.RecordDeath());
	}

	[Fact]
	public void BuoyCornerPutsControlPointsOnTheArc() {
		// Radius 10 and 90° put the first control point at the origin and the last at (10, 0, 10).
		// The middle point lies 10 from (10, 0, 0), the arc's centre, and is turned 45° in y.
		BuoyCornerControl corner = Add<BuoyCornerControl>("Corner");
		corner.targetCurvySpline = Add<CurvySpline>("Spline", corner.transform);
		for (int i = 0; i < 3; i++)
			Node("Point" + i, corner.targetCurvySpline.transform);
		corner.rotationRoot = Node("Root", corner.transform).transform;
		corner.pointTargetTransform = Node("Target", corner.transform).transform;
		corner.radiu = 10;
		corner.degree = 90;
		corner.ResetBuoyCorner();
		List<Transform> points = corner.targetCurvySpline.ControlPoints;
		Near(Vector3.zero, points[0].position);
		Near(new Vector3(10, 0, 10), points[2].position);
		Assert.Equal(10, Vector3.Distance(points[1].position, new Vector3(10, 0, 0)), 3);
		Assert.Equal(45, points[1].eulerAngles.y, 3);
	}

	[Fact]
	public void BuoyCubesHideAtStartAndShowOnCall() {
		// The cube renderers are disabled after the first frame, and EnableCubeRender turns them
		// back on.
		BuoyGroupControl buoys = Add<BuoyGroupControl>("Buoys");
		buoys.cubeRendes = new[] { Add<MeshRenderer>("Cube", buoys.transform) };
		buoys.gameObject.SetActive(true);
		Frame(dt);
		Assert.False(buoys.cubeRendes[0].enabled);
		buoys.EnableCubeRender();
		Assert.True(buoys.cubeRendes[0].enabled);
	}
}
