/*
 * Exercises the park scene's gameplay by driving a stepped host and asserting on what the game
 * leaves behind: GUI text and drawn labels, tags, animator flags, stored player options, analytics
 * events and destroyed objects. Each test loads a park through Play, which runs the optional add
 * callback before the first Step so that extra components are wired before they start. Play can
 * then tap the first baldy. Pickup, Moga, Equipped and Award attach power-ups or controls and wire
 * them to the park's player, events and GUI. Timings are checked by running seconds with Host.Run
 * and asserting at the points where a state should have changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class GameplayTests : GameTest
{
	/// <summary>
	/// Tap aims at this world position, so a slap test targets the head child rather than the
	/// body's origin.
	/// </summary>
	static Vector3 Head(EnemyEventListener e) => e.transform.Find("Head").position;

	// The park, with a test's own parts added before its first frame; the first baldy slapped from 1.5 units.
	static Park Play(bool slap = true, Action<Park> add = null)
	{
		Park p = Park.Load();
		add?.Invoke(p);
		// One Step runs the first frame, so anything added by the callback is already started when
		// the tap lands.
		Host.Step();
		if (slap) { p.player.transform.position = new Vector3(4.5f, 0, 0); Tap(Head(p.baldies[0])); }
		return p;
	}

	/// <summary>
	/// The 90-step cap ends a round that never reaches game over, so callers must still assert
	/// IsGameOver themselves.
	/// </summary>
	static void UntilCaught(Park p) { for (int i = 0; i < 90 && !p.events.IsGameOver; i++) Host.Step(); }

	static T Pickup<T>(Park p, float seconds) where T : PowerUp
	{
		// The pickup spawns on the player's position, so it is collected without any movement, and
		// it lasts for the given number of seconds.
		T u = Add<T>(typeof(T).Name, null, p.player.transform.position);
		u.gameObject.AddComponent<Animator>();
		u.gameObject.AddComponent<AudioSource>().clip = new AudioClip { length = 1 };
		u.gameEventListener = p.events; u.player = p.player; u.guiManager = p.gui; u.powerUpTimeSeconds = seconds;
		return u;
	}

	static MogaControl Moga(Park p)
	{
		// The controller reuses the player's own CharacterController and Animator, so its input
		// moves and animates the same body the other tests inspect.
		var m = p.player.AddComponent<MogaControl>();
		m.controller = p.player.GetComponent<CharacterController>();
		m.animator = p.player.GetComponent<Animator>();
		m.mogaStatus = Label("MogaStatus", null);
		m.mogaStatusPanelGameObject = m.mogaStatus.gameObject;
		return m;
	}

	static T Equipped<T>(Park p, EquipAssets asset) where T : EquippablePowerUpBehaviour
	{
		// The asset is placed in slot "equip1" with a count of 1, and the slow-clock test checks
		// that using it drops this count to 0.
		Store.SetPlayerOption("equip1", asset.ToString());
		Store.SetPlayerOption(asset.ToString(), 1);
		var e = Add<T>(asset + "Equippable");
		e.powerUpName = asset; e.equipManager = p.equipManager; e.powerUpTriggerIcon = Add<Image>(asset + "Icon").gameObject;
		return e;
	}

	[Fact]
	public void GameplaySlapWakesBaldyAndSpawnsSleepingCopy()
	{
		Park p = Play();
		EnemyEventListener b = p.baldies[0];
		// One slap adds exactly one point.
		Assert.Equal("SCORE: 1 x ", p.gui.scoreText.text);
		Assert.Contains(p.gui.runText, GUI.drawn);
		Assert.True(p.sound.chaseSound.isPlaying);
		Assert.True(b.animator.GetBool("Anger"));
		Assert.True(b.slap.isPlaying && b.growl.isPlaying);
		Assert.Same(b.slappedTexture, b.bodyGameObj.renderer.materials[0].mainTexture);
		Assert.Equal("Hostile", b.tag);
		var c = p.gui.LastSpawnedEnemy.GetComponent<EnemyEventListener>();
		Vector3 at = c.transform.position;
		// The sleeping copy must sit exactly on one of the spawner's pads.
		Assert.Contains(p.spawner.spawnPads, t => t.position == at);
		Assert.Same(c.transform, p.gui.floatingArrow.ArrowTarget);
		Vector3 d = (at - p.player.transform.position).normalized;
		// The radar arrow's right axis is compared with the copy's direction on the ground plane,
		// with world x and z mapped to screen x and y.
		Assert.True(Vector3.Distance(p.gui.radarArrow.transform.rotation * Vector3.right, new Vector3(d.x, d.z, 0)) < 0.01f);
		// After 2 seconds the copy has neither moved nor woken, and its chaser component is still
		// off.
		Host.Run(2);
		Assert.True(c.transform.position == at && !c.slapped && !c.destinationChar.enabled);
		Assert.Equal("Neutral", c.tag);
		Assert.NotSame(b.slappedTexture, c.bodyGameObj.renderer.materials[0].mainTexture);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void GameplaySlapOutOfReachShowsTipAndScoresNothing()
	{
		// Without a slap the player stays at its start, too far from the first baldy for a tap to
		// count.
		Park p = Play(false, q => Moga(q));
		EnemyEventListener b = p.baldies[0], b2 = p.baldies[1];
		Tap(Head(b));
		Assert.True(p.slapCloserTip.gameObject.activeSelf);
		Assert.Equal("SCORE: 0 x ", p.gui.scoreText.text);
		Assert.True(!b.slapped && b.tag == "Neutral" && p.gui.LastSpawnedEnemy == b.gameObject);
		// After 2.1 seconds the tip is hidden again, so it shows for no longer than that.
		Host.Run(2.1f);
		Assert.False(p.slapCloserTip.gameObject.activeSelf);
		p.player.transform.position = b2.transform.position + Vector3.right;
		// Controller input slaps only the baldy in reach, b2 one unit away, and leaves b
		// untouched.
		p.player.GetComponent<MogaControl>().SendInput(96);
		Assert.True(b2.slapped && !b.slapped && p.slapCloserTip.gameObject.activeSelf);
		Assert.Equal("SCORE: 1 x ", p.gui.scoreText.text);
	}

	[Fact]
	public void GameplayCatchEndsTheRoundOnce()
	{
		// Logging in lets the final score be posted to FB.scores, which is checked below.
		FB.Login("public_profile");
		Park p = Play(true, q => Moga(q));
		// At game over a score of 1 is stored as the overall high score and the park high score,
		// and it is sent to analytics in the 0-to-5 bucket.
		UntilCaught(p);
		Assert.True(p.events.IsGameOver);
		Assert.True(p.player.GetComponent<Animator>().GetBool("Caught"));
		Assert.False(p.player.GetComponent<ClickNavigation>().enabled || p.player.GetComponent<MogaControl>().enabled);
		Assert.Equal(1, Store.GetPlayerOption(PlayerData.HighScore.ToString(), 0));
		Assert.Equal(1, Store.GetPlayerOption("HighScore_park_scene", 0));
		Assert.Equal(1, FB.scores.Values.Single());
		Assert.Contains(GA.events, e => e.Key == "Score_park_scene_0_to_5");
		Assert.Equal("Forest unlocked!", p.levels.levelUnlockText.text);
		Assert.All(UnityEngine.Object.FindObjectsOfType(typeof(Clickable)), c => Assert.False(((Clickable)c).enabled));
		// After game over the banner shows by 2.1 s, the store by 4.1 s and a freshly loaded park
		// by 5.1 s, and the new park reads back the stored high score.
		Host.Run(2.1f);
		Assert.Contains(p.gui.highScoreBanner, GUI.drawn);
		Host.Run(2);
		Assert.True(p.store.activeSelf);
		Assert.Equal(1, Store.GetPlayerOption(PlayerData.Rounds.ToString(), 0));
		Assert.Single(GA.events, e => e.Key == "TimeSinceLevelStart");
		Host.Run(1);
		Assert.NotSame(p, Park.current);
		Assert.Equal("HIGHSCORE: 1", Park.current.gui.highScoreText.text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void GameplayCoffeeKicksBaldiesAwayUntilPowerDown()
	{
		Park p = Play(false);
		EnemyEventListener b = p.baldies[0], b2 = p.baldies[1];
		// Standing on the coffee collects it, and the baldy is placed 1.5 units away so the tap is
		// in reach.
		p.player.transform.position = p.coffee.transform.position;
		b.transform.position = p.player.transform.position + new Vector3(1.5f, 0, 0);
		Tap(Head(b));
		Assert.True(p.gui.powerUpIconTexture.enabled);
		Assert.Contains(p.gui.powerUpText, GUI.drawn);
		// Within 1.5 s the angry baldy reaches the player and is kicked instead of catching.
		Host.Run(1.5f);
		Assert.True(b.animator.GetBool("Caught") && p.player.GetComponent<Animator>().GetBool("Kick"));
		Vector3 at = b.transform.position;
		Host.Step();
		// Over one step the baldy moves away from the player, within 5 degrees of the
		// player-to-baldy direction.
		Assert.True(Vector3.Angle(b.transform.position - at, at - p.player.transform.position) < 5);
		Assert.Single(GA.events, e => e.Key == "PowerUpKick");
		// Timeline from the kick: the baldy is gone after 2.5 s, the coffee's warning sound plays
		// at 7 s, and the coffee ends at 8.5 s, 10 s after the tap in all.
		Host.Run(2.5f);
		Assert.True(b == null);
		Host.Run(4.5f);
		Assert.True(p.coffee.audio.isPlaying);
		Host.Run(1.5f);
		Assert.True(p.coffee == null);
		Assert.False(p.gui.powerUpIconTexture.enabled);
		// Once the coffee has ended, a slapped baldy catches the player as usual.
		p.player.transform.position = b2.transform.position + new Vector3(1.5f, 0, 0);
		Tap(Head(b2));
		UntilCaught(p);
		Assert.True(p.events.IsGameOver);
	}

	[Fact]
	public void GameplayEquippedDoubleShotDoublesTheCoffee()
	{
		DoubleShotPowerUp d = null;
		Park p = Play(false, q =>
		{
			d = Equipped<DoubleShotPowerUp>(q, EquipAssets.DoubleShotAsset);
			d.coffee = q.coffee; d.guiManager = q.gui; d.powerUpText = Blank();
			d.orbittingParticles = new List<TrailRenderer> { Add<TrailRenderer>("Orbit") };
			d.newMaterial = new Material(new Shader());
		});
		// Equipping takes effect before the first frame: the GUI now uses the double shot's text,
		// and its trails get its material.
		Assert.Same(d.powerUpText, p.gui.powerUpText);
		Assert.Same(d.newMaterial, d.orbittingParticles[0].material);
		p.player.transform.position = p.coffee.transform.position;
		// In the plain coffee test the power-up ends by 10 s; here it is still active at 15 s and
		// gone by 21 s, which brackets twice 10 s.
		Host.Run(15);
		Assert.True(p.coffee != null);
		Host.Run(6);
		Assert.True(p.coffee == null);
	}

	[Fact]
	public void GameplayWatermelonHeadBurstsOnceAndTheDeadCannotCatch()
	{
		Park p = Play(false);
		EnemyEventListener b = p.baldies[0], b2 = p.baldies[1];
		p.events.waterMelonHelpFlag = Inactive("MelonHelp").AddComponent<WriteFlagOnEnable>();
		p.events.waterMelonHelpFlag.flagName = "WaterMelonHelpShown";
		// At 4.75 the player stands within reach of the first baldy.
		p.player.transform.position = new Vector3(4.75f, 0, 0);
		Pickup<Watermelon>(p, 4);
		Host.Run(0.1f);
		// The pickup puts a melon on every baldy, including the still-sleeping b2, and makes its
		// body invisible.
		Assert.True(b.waterMelon.activeSelf && b2.waterMelon.activeSelf);
		Assert.Same(b2.invisibleShader, b2.bodyGameObj.renderer.materials[0].shader);
		Assert.Contains(p.gui.watermelonHeadText, GUI.drawn);
		Assert.Equal(1, Store.GetPlayerOption("WaterMelonHelpShown", 0));
		// The first tap wakes b, and the copy it spawns comes without a melon.
		Tap(Head(b));
		Assert.False(p.gui.LastSpawnedEnemy.GetComponent<EnemyEventListener>().waterMelon.activeSelf);
		// The second tap bursts the melon and kills b, and the third only adds particles, with a
		// single explode event.
		Tap(Head(b));
		Assert.False(b.waterMelon.transform.Find("WatermelonMesh").gameObject.activeSelf);
		Assert.True(b.animator.GetBool("Death") && b.waterMelon.GetComponent<AudioSource>().isPlaying);
		Tap(Head(b));
		Assert.Equal(10, b.watermelonParticleSystem.particleCount);
		Assert.Single(GA.events, e => e.Key == "WatermelonExplode");
		// A dead baldy never ends the round, and it is removed within 3 s.
		Host.Run(3);
		Assert.False(p.events.IsGameOver);
		Assert.True(b == null);
		// At 4.1 s, past the 4-second duration, the melons are taken off and b2's shader is
		// restored.
		Host.Run(1);
		Assert.False(b2.waterMelon.activeSelf);
		Assert.NotSame(b2.invisibleShader, b2.bodyGameObj.renderer.materials[0].shader);
	}

	[Fact]
	public void GameplayTransformerLaserDestroysTheHeldBaldy()
	{
		Park p = Play();
		EnemyEventListener b = p.baldies[0];
		// The player stands far down the z axis, and the car sits between the player and the
		// chasing baldy.
		p.player.transform.position = new Vector3(6, 0, -40);
		var car = Add<Animator>("Car", null, new Vector3(6, 0, -15));
		var aim = Add<LineRenderer>("Laser", car.transform).gameObject.AddComponent<LaserTargetControl>();
		var beam = aim.GetComponent<LaserBeam>();
		beam.sourceTransform = aim.transform; beam.bodyTransform = car.transform; beam.laserTargetEffect = Add<Transform>("LaserHit");
		beam.enabled = false;
		var t = Pickup<TransformerPowerUp>(p, 4);
		t.carAnimator = car; t.laserBeam = beam; t.carNavMeshAgent = car.gameObject.AddComponent<NavMeshAgent>();
		Host.Run(0.9f);
		Assert.True(car.GetBool("Transform"));
		Assert.Contains(p.gui.sentinelText, GUI.drawn);
		// Facing away, the laser already targets the chasing baldy but stays off.
		car.transform.rotation = Quaternion.Euler(0, 180, 0);
		beam.enabled = true; // as the car's transform clip does
		Host.Run(1.2f);
		Assert.Same(b.transform, beam.destTransform);
		Assert.True(!beam.IsLaserOn() && b != null);
		// Once the car turns back, the beam fires within 0.2 s and destroys the baldy within 1.2
		// s.
		car.transform.rotation = Quaternion.identity;
		Host.Run(0.2f);
		Assert.True(beam.IsLaserOn());
		Host.Run(1.2f);
		Assert.True(b == null);
		// At 5.5 s, past the 4-second duration, the car has changed back, the beam is off and the
		// pickup is destroyed.
		Host.Run(2);
		Assert.False(car.GetBool("Transform") || beam.enabled);
		Assert.True(t == null);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void GameplaySlowClockSlowsBaldiesForItsDuration()
	{
		EnemySpeedChanger s = null;
		Park p = Play(false, q =>
		{
			s = Inactive("SlowClock").AddComponent<EnemySpeedChanger>();
			s.equippablePowerUpBehaviour = Equipped<EquippablePowerUpBehaviour>(q, EquipAssets.SlowClockAsset);
			s.clock = Add<Animator>("Clock", s.transform); s.banner = Inactive("SlowBanner"); s.expireSound = Inactive("Expire");
			// The duration is given in seconds, and the assertions below check it at 2.1 s and 3.1
			// s.
			s.duration = 3;
		});
		EnemyEventListener b = p.baldies[0];
		s.gameObject.SetActive(true);
		// Activation slows every baldy to a third: the agent's speed of 3 drops to 1 and the
		// animator speed drops to 1/3.
		Assert.True(b.navMeshAgent.speed == 1 && Mathf.Abs(b.animator.speed - 1 / 3f) < 1e-5f);
		Assert.True(s.clock.GetBool("TriggerClock") && s.banner.activeSelf);
		// One use spends the single stored charge and unequips the asset.
		Assert.Equal(0, Store.GetPlayerOption(EquipAssets.SlowClockAsset.ToString(), 1));
		Assert.False(p.equipManager.IsEquipped(EquipAssets.SlowClockAsset.ToString()));
		Host.Run(2.1f);
		Assert.False(s.banner.activeSelf);
		Host.Run(1);
		// After 3.1 s the normal speeds come back, the expire sound plays and the clock
		// deactivates itself.
		Assert.True(b.navMeshAgent.speed == 3 && b.animator.speed == 1);
		Assert.True(s.expireSound.activeSelf && !s.gameObject.activeSelf);
	}

	static AwardablePowerUpBehaviour Award(Park p, PlayerData name)
	{
		var a = Add<AwardablePowerUpBehaviour>(name + "Award");
		// An awarding score of 1 means one slap is enough to earn the award at game over.
		a.guiManager = p.gui; a.awardingScore = 1; a.powerUpName = name;
		a.powerUpAwardNotification = Inactive(name + "Notice"); a.powerUpTriggerIcon = Inactive(name + "Icon"); a.powerUpCount = Label(name + "Count", null);
		p.events.awardablePowerUps.Add(a);
		return a;
	}

	[Fact]
	public void GameplayFinalAttackIsAwardedAtGameOver()
	{
		// One stored charge makes the trigger icon show with a count of "1" at start.
		Store.SetPlayerOption(PlayerData.ThousandSlap.ToString(), 1);
		AwardablePowerUpBehaviour a = null, ee = null;
		Park p = Play(true, q =>
		{
			a = Award(q, PlayerData.ThousandSlap);
			a.isOnlyExecutiveEdition = false;
			q.events.powerUpTrigger = a.powerUpTriggerIcon.AddComponent<PowerUpTrigger>();
			// ee shares a's name but keeps its default isOnlyExecutiveEdition, whereas a has it
			// set to false; only a shows the notification below.
			ee = Award(q, PlayerData.ThousandSlap);
		});
		Assert.True(a.powerUpTriggerIcon.activeSelf);
		Assert.Equal("1", a.powerUpCount.text);
		// Using the charge hides the icon and sets the count to "0", and the catch then awards it
		// back, returning the stored count to 1.
		a.OnTrigger();
		Assert.True(!a.powerUpTriggerIcon.activeSelf && a.powerUpCount.text == "0");
		UntilCaught(p);
		Assert.True(a.powerUpAwardNotification.activeSelf);
		Assert.Equal(1, Store.GetPlayerOption(PlayerData.ThousandSlap.ToString(), 0));
		Assert.False(a.powerUpTriggerIcon.activeSelf);
		Assert.False(ee.powerUpAwardNotification.activeSelf);
	}

	[Fact]
	public void GameplayFinalAttackClearsSlappedBaldiesAndRestores()
	{
		Park p = Play();
		GameObject ui = p.gui.transform.parent.gameObject, go = Inactive("FinalAttack");
		var f = go.AddComponent<InstantDeathPowerUpAnimator>();
		f.flashingText = "KO"; f.flashingTextMesh = Add<TextMesh>("FlashText", go.transform);
		f.uiLayer = ui; f.enemy = Inactive("DroppingBaldy"); f.playerCrouching = Add<Transform>("Crouching").gameObject;
		go.SetActive(true);
		// After one step only the slapped baldy is gone, the sleeping one stays, and the UI layer
		// is hidden.
		Host.Step();
		Assert.True(p.baldies[0] == null && p.baldies[1] != null);
		Assert.False(ui.activeSelf);
		f.SlowMotion();
		// NextChar shows the first character of "KO", and the 0.1 time scale is visible after the
		// next step.
		f.NextChar();
		Host.Step();
		Assert.Equal(0.1f, Time.timeScale);
		Assert.True(f.flashingTextMesh.gameObject.activeSelf && f.flashingTextMesh.text == "K");
		f.ActivateEnemyDropping();
		// Instantiate names the copy with the "(Clone)" suffix, and Deactivate must remove it and
		// restore the time scale and the UI.
		Assert.True(GameObject.Find("DroppingBaldy(Clone)") != null);
		f.EndAnimation();
		Assert.True(f.AnimationEnded);
		f.Deactivate();
		Host.Step();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(ui.activeSelf && !f.playerCrouching.activeSelf && !f.enemy.activeSelf);
		Assert.Null(GameObject.Find("DroppingBaldy(Clone)"));
	}

	[Fact]
	public void GameplayPatrolLoopsItsCheckpoints()
	{
		var l = Add<LoopingNavMeshAgent>("Patrol", null, new Vector3(0, 0, -1));
		l.GetComponent<NavMeshAgent>().speed = 4;
		l.checkpoints = new List<Transform> { Add<Transform>("P0"), Add<Transform>("P1", null, new Vector3(4, 0, 0)), Add<Transform>("P2", null, new Vector3(4, 0, 4)) };
		var turns = new List<Vector3>();
		// last holds the index from the previous step, so a change means a checkpoint was reached
		// during that step.
		for (int i = 0, last = 0; i < 120; i++, last = l.currentIndex)
		{
			Vector3 at = l.transform.position;
			Host.Step();
			if (l.currentIndex != last) turns.Add(at);
		}
		// Three checkpoints visited in the order 0, 1, 2 and then 0 again give four turns, each
		// within 0.1 of checkpoints[i % 3].
		Assert.Equal(4, turns.Count);
		for (int i = 0; i < 4; i++) Assert.True(Vector3.Distance(turns[i], l.checkpoints[i % 3].position) <= 0.1f);
	}

	// The checkpoints come as transforms, or as a queue filled in the inspector.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void GameplayChaserWaitsAtItsCheckpoint(bool queued)
	{
		var c = Add<DestinationChar>("Chaser");
		c.gameObject.AddComponent<NavMeshAgent>().speed = 3;
		var anim = c.gameObject.AddComponent<Animator>();
		c.destinationTransform = Add<Transform>("Post", null, new Vector3(0, 0, 3));
		Transform[] points = { Add<Transform>("Bench", null, new Vector3(3, 0, 3)), Add<Transform>("Tap", null, new Vector3(3, 0, 0)) };
		// In the queued case the array is empty, so the queue filled below is the only source of
		// checkpoints.
		c.checkPoints = queued ? new Transform[0] : points;
		c.checkPointWaitTime = new[] { 1f, 1f };
		c.checkPointAnimStateParams = new[] { "Sit", "Drink" };
		c.checkPointQueue = new List<DestinationTime>();
		if (queued)
			for (int i = 0; i < 2; i++)
				c.checkPointQueue.Add(new DestinationTime { destination = points[i].position, time = 1, animStateParam = c.checkPointAnimStateParams[i] });
		Host.Run(1.2f);
		Assert.True(anim.GetBool("Sit") && anim.GetFloat("Speed") == 0);
		foreach (Transform p in points)
		{
			// The chaser gets up to 90 steps to come within 0.1 of each point, then one more step
			// for it to stop.
			for (int i = 0; i < 90 && Vector3.Distance(c.transform.position, p.position) > 0.1f; i++) Host.Step();
			Host.Step();
			Assert.True(Vector3.Distance(c.transform.position, p.position) <= 0.1f && anim.GetFloat("Speed") == 0);
		}
		Assert.True(anim.GetBool("Drink"));
		// Both checkpoints are used up, and in the queued case this means each queued entry was
		// taken off as it was reached.
		Assert.Empty(c.checkPointQueue);
	}
}
