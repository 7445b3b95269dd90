/*
 * xUnit tests that build small scenes with the Scene helpers, advance them with Host.Step and
 * Host.Run, and check how the game's controls and screen elements respond: joystick, tap-to-walk
 * and controller movement, key buttons, the control-method choice, camera limits, the radar and
 * its awards, pause, menus, language text, GUI helpers, banners, the maze and web-player setup.
 * Input is set through the stubbed statics Input, Moga_Input, Advertisement and FB, and results
 * are read back from transforms, component fields, Store options and GUI.drawn. Many expected
 * numbers follow from the stub geometry: a top-down orthographic camera and raycasts against
 * axis-aligned BoxColliders. Each test then fails in Dispose if Host.exceptions is not empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Scene;
using Object = UnityEngine.Object;

/// <summary>
/// Exposes the inherited AwardRadar so a test can hand it an FBResult of its own choosing.
/// </summary>
public class ControlsFbRadar : FacebookAcquirableRadar
{
	public void Answer(FBResult result) => AwardRadar(result);
}

public class ControlsTests : GameTest, IDisposable
{
	public void Dispose() => Assert.Empty(Host.exceptions);

	/// <summary>
	/// The camera sits at height 10 with orthographicSize 8 and the MainCamera tag, so Camera.main
	/// finds it and Press can map world points to screen points; the Animator is where the tests
	/// read the Speed float.
	/// </summary>
	static GameObject Rig()
	{
		var cam = Add<Camera>("Main Camera", null, new Vector3(0, 10, 0));
		cam.tag = "MainCamera";
		cam.orthographicSize = 8;
		GameObject player = Add<CharacterController>("Player").gameObject;
		player.AddComponent<Animator>();
		return player;
	}

	/// <summary>
	/// The pad spans x and z from -4 to 4 around (0,5,0) and the stick's own box sits just above
	/// it; both are on layer 5 and the stick's mask is 1 &lt;&lt; 5 = 32, so a raycast under that
	/// mask sees only layer-5 boxes.
	/// </summary>
	static JoyStick Stick()
	{
		var pad = Add<BoxCollider>("JoyStickBase", null, new Vector3(0, 5, 0));
		pad.size = new Vector3(8, .1f, 8);
		pad.gameObject.layer = 5;
		var stick = Add<JoyStick>("JoyStick", null, new Vector3(0, 5, 0));
		stick.layerMask = 1 << 5;
		stick.gameObject.layer = 5;
		stick.gameObject.AddComponent<BoxCollider>().center = new Vector3(0, .1f, 0);
		return stick;
	}

	/// <summary>
	/// On a 640x480 screen with the Rig camera, world (1.5,0,0) maps to screen (365,240): half
	/// width is 8·640/480 ≈ 10.67, x = (1.5/10.67 + 1)/2·640 ≈ 365, and z = 0 gives the middle row,
	/// 240. The button stays held until SetMouseButton(0, false).
	/// </summary>
	static void Press(Vector3 world)
	{
		Input.mousePosition = Camera.main.WorldToScreenPoint(world);
		Input.SetMouseButton(0, true);
	}

	static float Speed(GameObject player) => player.GetComponent<Animator>().GetFloat("Speed");

	[Fact]
	public void Controls_JoyStickDragMovesAndTurnsThePlayer()
	{
		GameObject player = Rig();
		JoyStick stick = Stick();
		// A layer-5 ground wide enough that presses off the pad still hit something.
		var ground = Add<BoxCollider>("Ground");
		ground.size = new Vector3(40, .1f, 40);
		ground.gameObject.layer = 5;
		Press(new Vector3(1.5f, 0, 0));
		Host.Run(1);
		Assert.InRange(player.transform.position.x, 2.8f, 3.2f);
		Assert.True(player.transform.forward.x > .5f);
		Assert.Equal(3, Speed(player), 2);
		// After release the player must stay put and the stick must snap back to the base
		// position.
		Input.SetMouseButton(0, false);
		Vector3 stop = player.transform.position;
		Host.Run(1);
		Assert.Equal(stop, player.transform.position);
		Assert.Equal(GameObject.Find("JoyStickBase").transform.position, stick.transform.position);
		// x = 6 lies outside the pad's -4..4 span, so this press hits only the ground and must not
		// move the player.
		Press(new Vector3(6, 0, 0));
		Host.Run(.5f);
		Assert.Equal(stop, player.transform.position);
	}

	[Fact]
	public void Controls_JoyStickIgnoresPressesOffItAndCapsTheSpeed()
	{
		GameObject player = Rig();
		Stick();
		// x = 6 is off the pad and, with no ground in this test, hits nothing on layer 5.
		Press(new Vector3(6, 0, 0));
		Host.Run(.5f);
		Assert.Equal(Vector3.zero, player.transform.position);
		Input.SetMouseButton(0, false);
		// One step lets the release register before the next press, since presses and releases
		// last a single frame.
		Host.Step();
		// Offset 3.5 is more than twice the offset that gave speed 3 in the drag test, yet Speed
		// must stop at 4, which is the cap this test pins.
		Press(new Vector3(3.5f, 0, 0));
		Host.Run(1);
		Assert.Equal(4, Speed(player), 2);
	}

	[Fact]
	public void Controls_HoldToWalkMovesThePlayerOverTheGroundNotOverUi()
	{
		Park park = LoadPark();
		Transform player = park.player.transform;
		// A box tagged UI under the press point; pressing on it must not start a walk.
		Add<BoxCollider>("PauseButton", null, new Vector3(0, 1, -5)).tag = "UI";
		Press(new Vector3(0, 1, -5));
		Host.Run(.5f);
		Assert.Equal(Vector3.zero, player.position);
		Input.SetMouseButton(0, false);
		Host.Step();
		// After one second the player should be about 3.5 units along +z and face +z.
		Press(new Vector3(0, 0, 6));
		Host.Run(1);
		Assert.InRange(player.position.z, 3.3f, 3.7f);
		Assert.True(player.forward.z > .5f);
		Assert.Equal(3.5f, Speed(park.player), 2);
	}

	/// <summary>
	/// Wires the MogaControl fields that these tests rely on to the player's own components and a
	/// fresh manager.
	/// </summary>
	static MogaControl Moga(GameObject player)
	{
		var moga = player.AddComponent<MogaControl>();
		moga.controller = player.GetComponent<CharacterController>();
		moga.animator = player.GetComponent<Animator>();
		moga.mogaManagerScript = Add<Moga_ControllerManager>("MogaManager");
		return moga;
	}

	[Fact]
	public void Controls_ControllerAxesMoveAndTurnThePlayer()
	{
		GameObject player = Rig();
		MogaControl moga = Moga(player);
		moga.mogaStatus = Label("MogaStatus", null);
		moga.mogaStatusPanelGameObject = Inactive("MogaPanel");
		moga.mogaManagerObject = moga.mogaManagerScript.gameObject;
		// Full right on the Horizontal axis; about 3.5 units in one second is the walking speed
		// the test expects.
		Moga_Input.axes["Horizontal"] = 1;
		Host.Run(1);
		Assert.InRange(player.transform.position.x, 3.3f, 3.7f);
		Assert.True(player.transform.forward.x > .5f);
		// Besides moving, the run must show the status panel, enable Moga_Input updates,
		// initialise the manager and write MTrue as the status text.
		Assert.True(moga.mogaStatusPanelGameObject.activeSelf && Moga_Input.UpdateEnable && moga.mogaManagerScript.initialised);
		Assert.Equal("MTrue", moga.mogaStatus.text);
	}

	[Fact]
	public void Controls_ControllerButtonHoldsItsDirectionWithoutStatusTextAndIdleKeepsTheFacing()
	{
		GameObject player = Rig();
		MogaControl moga = Moga(player);
		// This rig sets no status text or panel, so the test also shows the controller works
		// without them.
		Host.Step();
		moga.SendInput(21);
		Host.Run(1);
		Assert.InRange(player.transform.position.x, 3.3f, 3.7f);
		Assert.True(player.transform.forward.x > .5f);
		// The second argument releases the button; afterwards neither position nor facing may
		// change for half a second.
		moga.SendInput(21, true);
		Vector3 stop = player.transform.position;
		Quaternion facing = player.transform.rotation;
		Host.Run(.5f);
		Assert.Equal(stop, player.transform.position);
		Assert.Equal(facing, player.transform.rotation);
	}

	[Fact]
	public void Controls_KeyReleaseClicksItsButton()
	{
		var key = Add<KeyButton>("PauseButton");
		key.key = KeyCode.Escape;
		key.GetComponent<Button>().onClick.AddListener(ScriptableObject.CreateInstance<SystemActionHandler>().Pause);
		Host.Step();
		// Space is released first to show that only the button's own key, Escape, triggers the
		// click that pauses.
		Input.ReleaseKey(KeyCode.Space);
		Host.Step();
		Assert.Equal(1, Time.timeScale);
		Input.ReleaseKey(KeyCode.Escape);
		Host.Step();
		Assert.Equal(0, Time.timeScale);
	}

	/// <summary>
	/// Builds a selector whose prompt and joystick start inactive and whose ClickNavigation starts
	/// disabled, then runs 0.1 s so its startup decides between prompting and restoring a stored
	/// choice.
	/// </summary>
	static ControlMethodSelector Selector()
	{
		var s = Add<ControlMethodSelector>("ControlMethodSelector");
		s.joyStick = Inactive("JoyStickBase");
		s.clickNavigation = Add<ClickNavigation>("Player");
		s.clickNavigation.gameObject.AddComponent<Animator>();
		s.clickNavigation.enabled = false;
		s.controlMethodPrompt = Inactive("ControlMethodPrompt");
		s.joyStickToolTip = Tip("JoyStickTip", null);
		s.touchToolTip = Tip("TouchTip", null);
		s.systemActionHandler = ScriptableObject.CreateInstance<SystemActionHandler>();
		Host.Run(.1f);
		return s;
	}

	[Fact]
	public void Controls_FirstStartPromptsPausedAndStoresTheChoice()
	{
		ControlMethodSelector s = Selector();
		Assert.True(s.controlMethodPrompt.activeSelf);
		Assert.Equal(0, Time.timeScale);
		// The prompt keeps time paused until closed; choosing the joystick then turns on the
		// joystick and its tip, leaves click navigation off and stores joyStick.
		s.SelectJoyStick();
		s.ClosePrompt();
		Host.Step();
		Assert.Equal(1, Time.timeScale);
		Assert.False(s.controlMethodPrompt.activeSelf);
		Assert.True(s.joyStick.activeSelf && s.joyStickToolTip.gameObject.activeSelf);
		Assert.False(s.clickNavigation.enabled);
		Assert.Equal("joyStick", Store.GetPlayerOption(PlayerData.ControlMethod.ToString(), ""));
	}

	[Fact]
	public void Controls_StoredChoiceIsRestoredWithoutPrompting()
	{
		// A stored clickNav choice must skip the prompt, leave time running and enable click
		// navigation with its touch tip.
		Store.SetPlayerOption(PlayerData.ControlMethod.ToString(), "clickNav");
		ControlMethodSelector s = Selector();
		Assert.False(s.controlMethodPrompt.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.True(s.clickNavigation.enabled && s.touchToolTip.gameObject.activeSelf);
		Assert.False(s.joyStick.activeSelf || s.joyStickToolTip.gameObject.activeSelf);
	}

	[Fact]
	public void Controls_CameraFollowsItsReferenceInsideTheBarriers()
	{
		var player = Add<Transform>("Player");
		// Walls at ±20 on both axes, tagged and layered Barrier, set the limits the camera must
		// respect.
		foreach (Vector3 at in new[] { new Vector3(20, 0, 0), new Vector3(-20, 0, 0), new Vector3(0, 0, 20), new Vector3(0, 0, -20) })
		{
			var wall = Add<BoxCollider>("Hedge", null, at);
			wall.tag = "Barrier";
			wall.gameObject.layer = LayerMask.NameToLayer("Barrier");
		}
		var scroll = Add<CameraScrollControl>("Main Camera", player);
		scroll.player = player.gameObject;
		scroll.cameraReferencePosition = Add<Transform>("CameraReference", player, new Vector3(0, 10, 0));
		var cam = scroll.gameObject.AddComponent<Camera>();
		Host.Step();
		// Each pair is a player position and the camera position expected for it: x is held within
		// ±15 and z within ±17.5, y keeps the reference height 10, and inside the limits the
		// camera copies the player's x and z, as (-18,0,3) giving (-15,10,3) shows.
		foreach (var (at, seen) in new[] { (new Vector3(18, 0, -19), new Vector3(15, 10, -17.5f)), (new Vector3(-18, 0, 3), new Vector3(-15, 10, 3)), (new Vector3(5, 0, 19), new Vector3(5, 10, 17.5f)) })
		{
			player.position = at;
			Host.Step();
			Assert.Equal(seen, cam.transform.position);
		}
		// The camera was created under the player; the script is expected to detach it.
		Assert.Null(cam.transform.parent);
		// The camera ends at x = 5 with the default orthographicSize 5, so on a 4:3 screen it sees
		// x from about -1.7 to 11.7; the player's box is inside, a box at the west wall is not.
		Assert.True(CameraView.IsInCameraView(cam, new Bounds(player.position, Vector3.one)));
		Assert.False(CameraView.IsInCameraView(cam, new Bounds(new Vector3(-20, 0, 0), Vector3.one)));
	}

	[Fact]
	public void Controls_CompassAndFloatingArrowPointAtTheLastSpawnedBaldy()
	{
		Park park = LoadPark();
		// With the player at the origin, a spawn at (30,0,6) lies at atan(6/30) ≈ 11.3° from +x,
		// the angle both arrows must show.
		park.spawner.spawnPads = new[] { Add<Transform>("SpawnPad3", null, new Vector3(30, 0, 6)) };
		park.spawner.Spawn(park.baldies[1]);
		Host.Step();
		Assert.Equal(11.3, park.gui.radarArrow.rectTransform.eulerAngles.z, 1);
		Assert.Equal(11.3, park.gui.floatingArrow.transform.eulerAngles.z, 1);
		// The floating arrow must sit in the upper right of a 640x480 screen, towards the spawn.
		Vector3 arrow = park.gui.floatingArrow.transform.position;
		Assert.InRange(arrow.x, 600, 620);
		Assert.InRange(arrow.y, 410, 420);
		// Clearing the last spawned enemy must clear the arrow's target on the next step.
		park.gui.LastSpawnedEnemy = null;
		Host.Step();
		Assert.Null(park.gui.floatingArrow.ArrowTarget);
	}

	[Fact]
	public void Controls_RadarMarksItemsByTagAndDropsEmptyOrDestroyedOnes()
	{
		Park park = LoadPark();
		GUIManager gui = park.gui;
		gui.RadarToggle(true);
		// Three marks are expected, coloured white, yellow and red in child order, and the radar
		// arrow goes off while the radar is shown.
		gui.SpawnedEnemies = new List<GameObject> { park.baldies[1].gameObject, park.coffee.gameObject };
		park.baldies[0].tag = "Hostile";
		Host.Step();
		Assert.False(gui.radarArrow.enabled);
		Image[] marks = gui.radar.transform.Cast<Transform>().Select(t => t.GetComponent<Image>()).ToArray();
		Assert.Equal(new[] { Color.white, Color.yellow, Color.red }, marks.Select(m => m.color));
		Assert.Equal(new Vector3(600 / 26f, 0, 0), marks[2].rectTransform.localPosition);
		// Marking the coffee Empty and destroying the baldy must destroy the first two marks
		// within 0.1 s; the == null check works because the stub's Object equality treats
		// destroyed objects as null.
		park.coffee.tag = "Empty";
		Object.Destroy(park.baldies[1].gameObject);
		Host.Run(.1f);
		Assert.True(marks[0] == null && marks[1] == null);
		Assert.True(marks[2] != null);
	}

	/// <summary>
	/// Reads the stored radar expiry; an empty string means none was granted.
	/// </summary>
	static string Expiry() => Store.GetPlayerOption(PlayerData.BaldyRadar.ToString(), "");

	/// <summary>
	/// Creating the item inactive lets a test activate it later and check the text it shows then.
	/// </summary>
	static RadarMenuItem Menu(string text, bool open)
	{
		var item = Add<RadarMenuItem>("RadarMenuItem");
		item.text = Label("RadarMenuText", item.transform, text);
		item.gameObject.SetActive(open);
		return item;
	}

	[Fact]
	public void Controls_FinishedVideoAdGivesADayOfRadar()
	{
		Park park = LoadPark();
		var award = Add<AssetAwarder>("RadarAdButton");
		var asset = award.gameObject.AddComponent<AcquirableRadar>();
		asset.guiManager = park.gui;
		asset.popupPanel = Inactive("RadarPopup");
		asset.popupText = Label("RadarPopupText", asset.popupPanel.transform);
		award.adManager = park.ads;
		award.acquirableAsset = asset;
		RadarMenuItem menu = Menu("Watch an ad for a radar", false);
		Host.Step();
		// Before Advertisement.result is set to Finished, the award must fail with the
		// watch-to-the-end message and store no expiry.
		award.AwardAsset();
		Assert.Equal("You need to watch the Ad until completion to get the Radar.", asset.popupText.text);
		Assert.Equal("", Expiry());
		Assert.True(park.gui.radarArrow.enabled);
		Advertisement.result = ShowResult.Finished;
		award.AwardAsset();
		Assert.Equal("Radar Aquired", asset.popupText.text);
		Assert.True(asset.popupPanel.activeSelf);
		// The expiry must be about one day ahead: between 23.9 hours and a day from now.
		Assert.InRange(DateTime.Parse(Expiry()), DateTime.Now.AddHours(23.9), DateTime.Now.AddDays(1));
		Assert.False(park.gui.radarArrow.enabled);
		menu.gameObject.SetActive(true);
		Host.Step();
		Assert.Equal("Radar active until " + Expiry(), menu.text.text);
	}

	[Fact]
	public void Controls_FacebookShareGivesADayOfRadarOrSaysWhyNot()
	{
		Park park = LoadPark();
		var share = Add<ControlsFbRadar>("FbRadarButton");
		share.facebookConnector = park.facebook;
		share.guiManager = park.gui;
		share.persistentMenuItem = Menu("Share for a radar", true);
		Host.Step();
		Text text = share.persistentMenuItem.text;
		// With FB.dialogPosts not yet set, a share counts as cancelled; an error result is then
		// reported with its text, and neither grants the radar.
		share.ShareOnFacebook();
		Assert.Equal("Share cancelled, try again.", text.text);
		share.Answer(new FBResult("", "Network is down"));
		Assert.Equal("Error acquiring radar: Network is down", text.text);
		Assert.Equal("", Expiry());
		Assert.True(park.gui.radarArrow.enabled);
		FB.dialogPosts = true;
		share.ShareOnFacebook();
		Assert.Equal("Radar active until " + Expiry(), text.text);
		Assert.False(park.gui.radarArrow.enabled);
	}

	[Fact]
	public void Controls_RadarLevelAndMenuShowOnlyAFutureExpiry()
	{
		// An expiry a day in the past must leave the radar off, so the arrow stays on and the menu
		// keeps its own text; a future expiry turns the arrow off and shows the date.
		Store.SetPlayerOption(PlayerData.BaldyRadar.ToString(), DateTime.Now.AddDays(-1).ToString());
		Assert.True(LoadPark().gui.radarArrow.enabled);
		RadarMenuItem menu = Menu("Get a radar", true);
		Host.Step();
		Assert.Equal("Get a radar", menu.text.text);
		menu.gameObject.SetActive(false);
		string future = DateTime.Now.AddDays(1).ToString();
		Store.SetPlayerOption(PlayerData.BaldyRadar.ToString(), future);
		menu.gameObject.SetActive(true);
		Host.Step();
		Assert.Equal("Radar active until " + future, menu.text.text);
		Assert.False(LoadPark().gui.radarArrow.enabled);
	}

	[Fact]
	public void Controls_PauseStopsTimeAndClickablesUntilResumed()
	{
		Park park = LoadPark();
		var system = ScriptableObject.CreateInstance<SystemActionHandler>();
		Clickable[] heads = park.baldies.Select(b => b.GetComponentInChildren<Clickable>()).ToArray();
		// While paused, time must not advance, a tap on the first baldy's head must do nothing and
		// every Clickable head must be disabled; Resume and the events' OnPause and OnResume
		// switch them back and forth.
		system.Pause();
		float time = Time.time;
		Tap(park.baldies[0].transform.position + new Vector3(0, 1.5f, 0));
		Host.Run(1);
		Assert.Equal(time, Time.time);
		Assert.All(heads, c => Assert.False(c.enabled));
		Assert.False(park.slapCloserTip.gameObject.activeSelf);
		system.Resume();
		Assert.Equal(1, Time.timeScale);
		Assert.All(heads, c => Assert.True(c.enabled));
		park.events.OnPause();
		Assert.All(heads, c => Assert.False(c.enabled));
		park.events.OnResume();
		Assert.All(heads, c => Assert.True(c.enabled));
		system.Quit();
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void Controls_MenusSwitchAndTheSoundPreferenceReachesTheListener()
	{
		var main = Add<MenuNavigator>("MainMenu");
		var options = Add<MenuNavigator>("OptionsMenu");
		options.gameObject.SetActive(false);
		// Sound 0 stored before start must mute the listener; once the key is gone, a new Menu
		// must default to full volume and store 1.
		PlayerPrefs.SetInt("Sound", 0);
		var menu = Add<Menu>("Menu");
		menu.soundMan = Add<SoundManager>("SoundManager");
		menu.guiStyle = new GUIStyle();
		Host.Step();
		Assert.Equal(0, AudioListener.volume);
		options.OpenMenu(main.gameObject);
		Assert.False(main.gameObject.activeSelf);
		Assert.True(options.isActiveAndEnabled);
		options.CloseMenu();
		Assert.False(options.gameObject.activeSelf);
		PlayerPrefs.DeleteKey("Sound");
		Add<Menu>("Menu2").soundMan = menu.soundMan;
		Host.Step();
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		menu.Quit();
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void Controls_AltLanguageSwapsTextOnlyForTheDeviceLanguage()
	{
		// The device language is French, so only the French AltLanguage swaps its text.
		Application.systemLanguage = SystemLanguage.French;
		Text Alt(SystemLanguage lang, string alt)
		{
			var a = Add<AltLanguage>("Title" + lang);
			a.language = lang;
			a.altLanguageText = alt;
			Text t = a.GetComponent<Text>();
			t.text = "Slap!";
			return t;
		}
		Text fr = Alt(SystemLanguage.French, "Baffe !"), de = Alt(SystemLanguage.German, "Klaps!");
		Host.Step();
		Assert.Equal("Baffe !", fr.text);
		Assert.Equal("Slap!", de.text);
	}

	[Fact]
	public void Controls_LetterSpacingSpacesLettersByAlignmentAndLine()
	{
		var text = Label("Title", null, "ab\ncd");
		text.fontSize = 20;
		text.alignment = TextAnchor.MiddleCenter;
		var spacing = text.gameObject.AddComponent<LetterSpacing>();
		spacing.spacing = 10;
		// Twenty blank vertices are five quads of four, one per character of ab, newline, cd; the
		// assertion reads the first vertex x of each quad, expecting -1 and +1 for the two centred
		// letters of each line and 0 for the newline.
		var verts = Enumerable.Repeat(new UIVertex(), 20).ToList();
		spacing.ModifyVertices(verts);
		Assert.True(text.verticesDirty);
		Assert.Equal(new[] { -1f, 1, 0, -1, 1 }, verts.Where((v, i) => i % 4 == 0).Select(v => v.position.x));
	}

	[Fact]
	public void Controls_GuiScalesFramesCycleAndWaterFlows()
	{
		// At 1280x960 the GUI matrix must scale by 2, mapping (320,240) to (640,480); OnGUIEnd
		// must restore the identity.
		Screen.width = 1280;
		Screen.height = 960;
		var scaler = new GUIScaler();
		var centre = new Vector3(320, 240, 0);
		scaler.OnGUIStart();
		Assert.Equal(new Vector3(640, 480, 0), GUI.matrix.MultiplyPoint(centre));
		scaler.OnGUIEnd();
		Assert.Equal(centre, GUI.matrix.MultiplyPoint(centre));
		var frames = Add<ImageSequenceAnimator>("Sparkle");
		frames.imageSequence = new List<Sprite> { BlankSprite(), BlankSprite(), BlankSprite() };
		var water = Add<WaterFlow>("Water");
		water.gameObject.AddComponent<Renderer>().sharedMaterials = new[] { new Material(new Shader()) };
		var shown = new List<int>();
		// The sequence advances one sprite per step and wraps, so steps 1 to 4 show indices 1, 2,
		// 0, 1.
		for (int i = 0; i < 4; i++)
		{
			Host.Step();
			shown.Add(frames.imageSequence.IndexOf(frames.GetComponent<SpriteRenderer>().sprite));
		}
		Assert.Equal(new[] { 1, 2, 0, 1 }, shown);
		// The water offset moves with Time.time, 0.1 per second in x and -0.1 in y.
		Assert.Equal(new Vector2(Time.time * .1f, Time.time * -.1f), water.renderer.material.mainTextureOffset);
	}

	[Fact]
	public void Controls_BannersDrawOneAtATimeInTheirOrder()
	{
		GUIManager gui = LoadPark().gui;
		// Textures in GUI.drawn; OnSentinel alone draws only the sentinel banner.
		Texture[] Drawn() => GUI.drawn.OfType<Texture>().ToArray();
		gui.OnSentinel();
		Host.Step();
		Assert.Equal(new[] { gui.sentinelText }, Drawn());
		// Two banners raised in one frame must draw power-up first and watermelon-head second; a
		// score increment then puts the run banner in the second slot, and a second later the
		// watermelon banner is back.
		gui.OnWatermelonHead();
		gui.OnPowerUp();
		Host.Step();
		Assert.Equal(new[] { gui.powerUpText, gui.watermelonHeadText }, Drawn());
		gui.IncrementScore();
		Host.Step();
		Assert.Equal(new[] { gui.powerUpText, gui.runText }, Drawn());
		Host.Run(1);
		Assert.Equal(new[] { gui.powerUpText, gui.watermelonHeadText }, Drawn());
	}

	[Fact]
	public void Controls_MazeOpensAWayFromTheFirstRowToTheLast()
	{
		var maze = Add<MazeGenerator>("Maze");
		// The hedge template sits at z = 100, far from every midpoint checked below, so it never
		// counts as a wall.
		maze.hedgePiece = Add<BoxCollider>("Hedge", null, new Vector3(0, 0, 100)).gameObject;
		maze.mazeLeftCornerTransform = Add<Transform>("MazeCorner", null, new Vector3(-20, 0, 20));
		Host.Step();
		var hedges = Object.FindObjectsOfType(typeof(BoxCollider)).Select(h => ((BoxCollider)h).transform.position).ToList();
		// Cell n is row n / 10 and column n % 10 on a 5-unit grid from the corner (-20,0,20); cell
		// 23, for example, is at (-5,0,10).
		Func<int, Vector3> centre = n => new Vector3(-20 + 5 * (n % 10), 0, 20 - 5 * (n / 10));
		var reached = new HashSet<int>(Enumerable.Range(0, 10));
		var open = new Queue<int>(reached);
		// Breadth-first search from the whole first row: a neighbour is reachable when no hedge
		// stands within 0.01 of the midpoint between the two cells, and the column checks stop a
		// row end from wrapping to the next row.
		while (open.Count > 0)
		{
			int n = open.Dequeue();
			foreach (int m in new[] { n - 10, n + 10, n % 10 > 0 ? n - 1 : -1, n % 10 < 9 ? n + 1 : -1 })
				if (m >= 0 && m < 100 && !hedges.Any(h => Vector3.Distance(h, (centre(n) + centre(m)) / 2) < 0.01f) && reached.Add(m)) open.Enqueue(m);
		}
		// Some cell of the last row, 90 to 99, must be reachable.
		Assert.Contains(reached, n => n >= 90);
	}

	[Fact]
	public void Controls_WebPlayerSwapsToKeysAndMobileDataObjectsFollowTheNetwork()
	{
		// As a web player the joystick renderers go off, the instruction names the keys, Goodies
		// and Quit hide and Facebook stays; the data offer hides because reachability starts as a
		// local network in the stub.
		Application.isWebPlayer = true;
		var web = Add<WebPlayerPlatform>("Platform");
		web.joyStick = Add<Renderer>("JoyStick").gameObject;
		web.joyStickBase = Add<Renderer>("JoyStickBase").gameObject;
		web.joystickInstruction = Label("JoyStickText", null, "Drag the joystick to move");
		web.FacebookButton = Add<Button>("FacebookButton");
		web.GoodiesButton = Add<Button>("GoodiesButton");
		web.QuitButton = Add<Button>("QuitButton");
		var wifi = Add<EnabledOnMobileInternet>("DataOffer");
		Host.Step();
		Assert.False(web.joyStick.GetComponent<Renderer>().enabled || web.joyStickBase.GetComponent<Renderer>().enabled);
		Assert.Equal("Use the arrows or W,A,S,D to move around", web.joystickInstruction.text);
		Assert.False(web.GoodiesButton.gameObject.activeSelf || web.QuitButton.gameObject.activeSelf || wifi.gameObject.activeSelf);
		Assert.True(web.FacebookButton.gameObject.activeSelf);
		// On a carrier data network a newly added offer must stay active.
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		var data = Add<EnabledOnMobileInternet>("DataOffer2");
		Host.Step();
		Assert.True(data.gameObject.activeSelf);
	}
}
