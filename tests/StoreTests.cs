/*
 * Drives the store, coins, equipment, level unlocks, hints and saved player data through the park
 * level and the Store data store. OpenStore seeds the coin balance and the park high score, and
 * sets the radar listing's social and ad requirements. It then opens the store and fills the order
 * form, so every purchase test starts from a known balance. Popup messages are compared with the
 * exact texts held in the constants. PlayerPrefs.Reload rereads the file, which proves a value was
 * written and not only held in memory. Behaviour that depends on time is checked with Host.Run
 * over spans just past each timeout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class StoreTests : GameTest
{
	/// <summary>
	/// Exact popup texts, each ending in a newline. A purchase that fails both requirements shows
	/// the ad message followed directly by the social message.
	/// </summary>
	const string CoinsMsg = "You don't have the required Coins to purchase this item.\n";
	const string BestMsg = "You don't have the required High Score to purchase this item.\n";
	const string AdMsg = "Items with a TV icon indicate that you need to watch the Ad until completion to acquire them.\n";
	const string FbMsg = "Post was Cancelled. Items with a Facebook icon indicate you need to post to Facebook to aquire the item. Alternatively you can watch an Ad or purchase the Executive Edition.\n";

	/// <summary>The park with its store opened and the radar on the order form.</summary>
	static Park OpenStore(int coins, int best, bool fb = false, bool ad = false)
	{
		// Written before the park loads, so the level's first frame starts from these values.
		Store.SetPlayerOption("Coins", coins);
		Store.SetPlayerOption("HighScore_park_scene", best);
		Park park = LoadPark();
		park.radarListing.fbRequirement = fb;
		park.radarListing.adRequirement = ad;
		// The store is opened after the load, and one step lets its components start before the
		// order form is filled from the radar listing.
		park.store.SetActive(true);
		Host.Step();
		park.orderForm.PopulateOrderForm(park.radarListing);
		return park;
	}

	/// <summary>
	/// Reads the labels named ItemNameText among active children only, such as "Radar (2)" for two
	/// radars held.
	/// </summary>
	static string[] Rows(Park park) =>
		park.inventory.GetComponentsInChildren<Text>().Where(t => t.name == "ItemNameText").Select(t => t.text).ToArray();

	/// <summary>
	/// Whether the equip label of the first inventory row is visible. The tests use it as the
	/// "equipped" mark.
	/// </summary>
	static bool Marker(Park park) => park.inventory.GetComponentInChildren<InventorySelection>().equipText.gameObject.activeSelf;

	/// <summary>
	/// Also searches inactive objects, because icons such as AdIcon are checked while hidden. First
	/// throws if no child has that name.
	/// </summary>
	static T Child<T>(Component root, string name) where T : Component =>
		root.GetComponentsInChildren<T>(true).First(c => c.name == name);

	/// <summary>
	/// Counts every live Coin, including the park's own coin, so a park with no bonus gives 1.
	/// </summary>
	static int CoinCount => UnityEngine.Object.FindObjectsOfType(typeof(Coin)).Length;

	/// <summary>
	/// Ties the bonus to the park's coin and spawner, sets the reward day, and steps one frame so
	/// the bonus acts at once.
	/// </summary>
	static CoinGrabBonus Bonus(Park park, DayOfWeek day)
	{
		var bonus = Add<CoinGrabBonus>("Bonus");
		bonus.bonusCoin = park.coin;
		bonus.spawnManager = park.spawner;
		bonus.banner = Add<Image>("Banner");
		bonus.banner.gameObject.SetActive(false);
		bonus.rewardDay = day;
		Host.Step();
		return bonus;
	}

	[Fact]
	public void StoreCoinPickedUpAndSavedAtGameOver()
	{
		Park park = LoadPark();
		// The pickup takes two frames to register. The count shows in both the game label and the
		// store label, but the saved Coins option stays 0 until game over.
		park.player.transform.position = park.coin.transform.position;
		Host.Step();
		Host.Step();
		Assert.Equal(1, park.coins.CurrentCoins);
		Assert.Equal("1", park.coins.currentCoinsText.text);
		Assert.Equal("1", park.coins.currentStoreCoinsText.text);
		Assert.True(park.coins.coinIconAnimator.GetBool("Collect"));
		Assert.Equal(0, Store.GetPlayerOption("Coins", 0));
		park.events.OnGameOver();
		Assert.Equal(1, Store.GetPlayerOption("Coins", 0));
	}

	[Fact]
	public void StoreCoinBonusOnRewardDay()
	{
		Park park = LoadPark();
		CoinGrabBonus bonus = Bonus(park, DateTime.Now.DayOfWeek);
		var coins = UnityEngine.Object.FindObjectsOfType(typeof(Coin)).Cast<Coin>().Where(c => c != park.coin).ToList();
		// On the reward day, eight coins besides the park's own must appear, four of them within
		// one unit of each spawn pad, and the banner must show.
		Assert.Equal(8, coins.Count);
		foreach (Transform pad in park.spawner.spawnPads)
			Assert.Equal(4, coins.Count(c => Vector3.Distance(c.transform.position, pad.position) < 1));
		Assert.True(bonus.banner.gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void StoreCoinBonusOncePerDayAndOffDay()
	{
		Park park = LoadPark();
		// The next day is never today, for example Saturday (6) becomes (6+1)%7 = 0, Sunday. So
		// this bonus turns itself off and spawns nothing, leaving only the park's coin.
		CoinGrabBonus off = Bonus(park, (DayOfWeek)(((int)DateTime.Now.DayOfWeek + 1) % 7));
		Assert.False(off.gameObject.activeSelf);
		Assert.Equal(1, CoinCount);
		// A second bonus on the same day adds nothing and keeps its banner hidden, so the total is
		// 1 + 8 = 9.
		Bonus(park, DateTime.Now.DayOfWeek);
		CoinGrabBonus again = Bonus(park, DateTime.Now.DayOfWeek);
		Assert.Equal(9, CoinCount);
		Assert.False(again.banner.gameObject.activeSelf);
		// Moving the saved time of the last grab back one day allows another grab: 9 + 8 = 17.
		Store.SetPlayerOption("FridayPayDay_LastCoinGrabTime", DateTime.Now.AddDays(-1).ToString());
		Bonus(park, DateTime.Now.DayOfWeek);
		Assert.Equal(17, CoinCount);
	}

	[Fact]
	public void StorePurchaseCommits()
	{
		// One radar is already held. The listing costs 5 coins and needs a best of 1, and the
		// player has 20 coins and a best of 3.
		Store.SetPlayerOption("RadarAsset", 1);
		Park park = OpenStore(20, 3);
		Assert.Equal("5", Child<Text>(park.radarListing, "CoinReqText").text);
		Assert.Equal("Best 1", Child<Text>(park.radarListing, "MinScoreText").text);
		Assert.False(Child<Text>(park.radarListing, "PlusAdText").gameObject.activeSelf);
		Assert.False(Child<Image>(park.radarListing, "AdIcon").gameObject.activeSelf);
		Assert.Equal(new[] { "Radar (1)" }, Rows(park));
		ItemOrderForm form = park.orderForm;
		Assert.Equal("Radar", form.titleText.text);
		// Quantity does not drop below 1. After +1, +1, −1 it is 2, so the cost shows 2 × 5 = 10.
		form.DecrementQuantity();
		Assert.Equal("1", form.quantityText.text);
		form.IncrementQuantity();
		form.IncrementQuantity();
		form.DecrementQuantity();
		Assert.Equal("2", form.quantityText.text);
		Assert.Equal("10", form.coinReqText.text);
		form.MakePurchase();
		Host.Step();
		// After the reload, 20 − 10 = 10 coins and 1 + 2 = 3 radars must come from the saved file.
		// The equip popup opens, and both transaction panels close.
		PlayerPrefs.Reload();
		Assert.Equal(10, park.coins.CurrentCoins);
		Assert.Equal(10, Store.GetPlayerOption("Coins", 0));
		Assert.Equal(3, Store.GetPlayerOption("RadarAsset", 0));
		Assert.True(park.equipPopup.gameObject.activeSelf);
		Assert.False(park.transactions.inputBlockingOverlayPanel.activeSelf);
		Assert.False(park.transactions.transactionPopupPanel.activeSelf);
		Assert.Equal(new[] { "Radar (3)" }, Rows(park));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void StorePurchaseRollsBackShortCoinsOrBest()
	{
		// With 3 coins against a cost of 5, the purchase fails with the coins message and leaves
		// the balance untouched.
		Park park = OpenStore(3, 3);
		TransactionManager tx = park.transactions;
		park.orderForm.MakePurchase();
		Assert.Equal(3, park.coins.CurrentCoins);
		Assert.Equal(CoinsMsg, tx.transactionPopupText.text);
		Assert.True(tx.transactionPopupPanel.activeSelf);
		Assert.False(tx.inputBlockingOverlayPanel.activeSelf);
		// The player now has 13 coins, but minScore is raised to 4, above the best of 3. The
		// purchase fails with the score message, and neither attempt grants a radar.
		park.coins.AddCoin(10);
		park.radarListing.minScore = 4;
		park.orderForm.MakePurchase();
		Assert.Equal(13, park.coins.CurrentCoins);
		Assert.Equal(BestMsg, tx.transactionPopupText.text);
		Assert.Equal(0, Store.GetPlayerOption("RadarAsset", 0));
		Assert.False(park.equipPopup.gameObject.activeSelf);
	}

	[Fact]
	public void StorePurchaseFacebookAndAdSteps()
	{
		Park park = OpenStore(10, 3, fb: true, ad: true);
		Assert.True(Child<Image>(park.radarListing, "AdIcon").gameObject.activeSelf);
		Assert.True(Child<Image>(park.radarListing, "FbIcon").gameObject.activeSelf);
		Text message = park.transactions.transactionPopupText;
		// Both requirements are on. With dialogPosts false and the ad result Skipped, both
		// messages show and no coins are taken.
		park.orderForm.MakePurchase();
		Assert.Equal(10, park.coins.CurrentCoins);
		Assert.Equal(AdMsg + FbMsg, message.text);
		FB.dialogPosts = true;
		// Once posting succeeds, only the ad message remains. After the ad finishes, the 5-coin
		// purchase goes through: 10 − 5 = 5.
		park.orderForm.MakePurchase();
		Assert.Equal(10, park.coins.CurrentCoins);
		Assert.Equal(AdMsg, message.text);
		Advertisement.result = ShowResult.Finished;
		park.orderForm.MakePurchase();
		Assert.Equal(5, park.coins.CurrentCoins);
		Assert.Equal(1, Store.GetPlayerOption("RadarAsset", 0));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void StorePurchaseTimesOutWithoutAd()
	{
		Park park = OpenStore(10, 3, ad: true);
		// With ads uninitialized, the purchase waits with the coins already taken (10 → 5) and the
		// overlay blocking input. The test expects the timeout after 44 seconds and before 46. At
		// that point the coins return, the overlay closes and the connection message shows.
		Advertisement.isInitialized = false;
		TransactionManager tx = park.transactions;
		park.orderForm.MakePurchase();
		Host.Run(44);
		Assert.Equal(5, park.coins.CurrentCoins);
		Assert.True(tx.inputBlockingOverlayPanel.activeSelf);
		Assert.False(tx.transactionPopupPanel.activeSelf);
		Host.Run(2);
		Assert.Equal(10, park.coins.CurrentCoins);
		Assert.False(tx.inputBlockingOverlayPanel.activeSelf);
		Assert.True(tx.transactionPopupPanel.activeSelf);
		Assert.Equal("An unknown error occurred. Ensure you are connected to the Internet.", tx.transactionPopupText.text);
		Assert.Equal(0, Store.GetPlayerOption("RadarAsset", 0));
	}

	[Fact]
	public void StoreInventoryEquipsAndUsesUp()
	{
		Store.SetPlayerOption("RadarAsset", 2);
		Park park = OpenStore(0, 0);
		Assert.False(park.radarEquippable.gameObject.activeSelf);
		Assert.Equal(new[] { "Radar (2)" }, Rows(park));
		Assert.Equal("My Items <size=9>(Equip 0/1)</size>", park.inventory.equipText.text);
		// Equipping one of the two radars moves the label from 0/1 to 1/1 and shows the row's
		// mark.
		park.equipPopup.Equip();
		Host.Step();
		Assert.Equal("My Items <size=9>(Equip 1/1)</size>", park.inventory.equipText.text);
		Assert.True(Marker(park));
		Application.LoadLevel("park_scene");
		Host.Step();
		Assert.True(Park.current.radarEquippable.gameObject.activeSelf);
		Assert.True(Park.current.radarEquippable.powerUpTriggerIcon.activeSelf);
		// Each game over, followed by 5.2 seconds of frames, uses up one radar: 2 → 1 → 0. At zero
		// the radar is unequipped and hidden.
		Park.current.events.OnGameOver();
		Host.Run(5.2f);
		Assert.Equal(1, Store.GetPlayerOption("RadarAsset", 0));
		Assert.True(Park.current.radarEquippable.gameObject.activeSelf);
		Park.current.events.OnGameOver();
		Host.Run(5.2f);
		Assert.Equal(0, Store.GetPlayerOption("RadarAsset", 0));
		Assert.Empty(Park.current.equipManager.GetEquipped());
		Assert.False(Park.current.radarEquippable.gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void StoreOneEquipSlotReplacesAndToggles()
	{
		Store.SetPlayerOption("RadarAsset", 1);
		Park park = OpenStore(0, 0);
		EquipManager slots = park.equipManager;
		// There is one equip slot. Equipping the radar replaces SlowClockAsset, and equipping it
		// again removes it.
		Assert.True(slots.Equip("SlowClockAsset"));
		park.equipPopup.Equip();
		Host.Step();
		Assert.Equal(new[] { "RadarAsset" }, slots.GetEquipped());
		Assert.True(Marker(park));
		park.equipPopup.Equip();
		Host.Step();
		Assert.Empty(slots.GetEquipped());
		Assert.False(Marker(park));
		Assert.Equal("My Items <size=9>(Equip 0/1)</size>", park.inventory.equipText.text);
		// Equip returns true when it equips and false when the same call instead takes the asset
		// off, which leaves the slot empty.
		Assert.True(slots.Equip("SlowClockAsset"));
		Assert.False(slots.Equip("SlowClockAsset"));
		Assert.Empty(slots.GetEquipped());
	}

	[Fact]
	public void StoreFreeEditionObjectsAndListings()
	{
		var switcher = Add<EEGameObjectSwitcher>("Switcher");
		GameObject ee = Add<Transform>("EEOnly").gameObject, free = Inactive("FreeOnly");
		switcher.eeGameObjects = new List<GameObject> { ee };
		switcher.freeGameObjects = new List<GameObject> { free };
		var edition = Add<ExecutiveEdition>("Edition");
		edition.title = Add<Image>("Title");
		edition.title.sprite = BlankSprite();
		edition.titleEE = Add<Image>("TitleEE");
		edition.titleEE.sprite = BlankSprite();
		edition.radarEEMenuItem = Inactive("RadarEE").AddComponent<RadarEEMenuItem>();
		Sprite title = edition.title.sprite;
		var execOnly = Add<StoreItemListing>("ExecOnly");
		execOnly.execEdOnly = true;
		var listing = Add<StoreItemListing>("Listing");
		// On a fresh player the objects for the executive edition are hidden and the free ones are
		// shown. The plain title sprite is kept, the radar menu item stays hidden, and the
		// exec-only listing is destroyed; Unity's == reports destroyed objects as null. Other
		// listings gain the ad requirement.
		Host.Step();
		Assert.False(ee.activeSelf);
		Assert.True(free.activeSelf);
		Assert.Same(title, edition.title.sprite);
		Assert.False(edition.radarEEMenuItem.gameObject.activeSelf);
		Assert.True(execOnly == null);
		Assert.True(listing != null && listing.adRequirement);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void StoreLevelUnlockedAndLoaded()
	{
		Park park = OpenStore(0, 0);
		// The forest stays disabled with a "need score" note until the best score reaches 1.
		// Scoring once and ending the game announces the unlock.
		Assert.False(park.forest.GetComponent<Button>().enabled);
		Assert.Equal("Need Score of 1 or more", park.forest.levelTextField.text);
		park.gui.IncrementScore();
		park.events.OnGameOver();
		Assert.Equal("Forest unlocked!", park.levels.levelUnlockText.text);
		Assert.True(park.levels.levelUnlockToolTip.gameObject.activeSelf);
		// After 5.2 seconds the test takes Park.current again, then opens the store, where the
		// forest button is enabled. Loading the forest keeps it unlocked there.
		Host.Run(5.2f);
		park = Park.current;
		park.store.SetActive(true);
		Host.Step();
		Assert.True(park.forest.GetComponent<Button>().enabled);
		Assert.Equal("Forest", park.forest.levelTextField.text);
		park.forest.LoadLevel();
		Host.Step();
		Assert.Equal("forest_scene", Application.loadedLevelName);
		park = Park.current;
		park.store.SetActive(true);
		Host.Step();
		Assert.True(park.forest.GetComponent<Button>().enabled);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// Adds a level button under the store that needs the given score. Its name and its file name
	/// are both "L" plus that score, and the test reads that same key as its unlock flag.
	/// </summary>
	static LevelNavigator Nav(Park park, int need)
	{
		var nav = Add<LevelNavigator>("L" + need, park.store.transform);
		nav.minimumRequiredScore = need;
		nav.levelFileName = nav.levelName = "L" + need;
		return nav;
	}

	[Fact]
	public void StoreLevelUnlockWindowAnnouncedOnce()
	{
		Store.SetPlayerOption("HighScore_park_scene", 3);
		Park park = LoadPark();
		// The best so far is 3 and this game scores 5, so only thresholds crossed for the first
		// time are announced. L3 was already met and L9 is out of reach, leaving L4 and L5, and
		// only those two get their flag set to 1.
		foreach (int need in new[] { 3, 4, 5, 9 }) park.levels.levels.Add(Nav(park, need));
		for (int i = 0; i < 5; i++) park.gui.IncrementScore();
		park.events.OnGameOver();
		Assert.Equal("L4 unlocked!\nL5 unlocked!", park.levels.levelUnlockText.text);
		Assert.Equal(new[] { 0, 1, 1, 0 }, new[] { "L3", "L4", "L5", "L9" }.Select(l => Store.GetPlayerOption(l, 0)));
		Application.LoadLevel("forest_scene");
		Host.Step();
		park = Park.current;
		// In the forest scene a score of 4 meets L4, but L4 is already flagged, so only the forest
		// is announced.
		park.levels.levels.Add(Nav(park, 4));
		for (int i = 0; i < 4; i++) park.gui.IncrementScore();
		park.events.OnGameOver();
		Assert.Equal("Forest unlocked!", park.levels.levelUnlockText.text);
	}

	[Fact]
	public void StoreLevelMarkerOnlyForUnlockedUnplayed()
	{
		// A marker shows only for a level that has its unlock flag and no recorded high score:
		// fresh shows, played has a score, and locked has no flag.
		Store.SetPlayerOption("fresh", 1);
		Store.SetPlayerOption("played", 1);
		Store.SetPlayerOption("HighScore_played", 5);
		var images = new[] { "fresh", "played", "locked" }.Select(n => new LevelImage { levelName = n, levelImageNode = Inactive(n) }).ToList();
		Add<LevelMenuImageUnlock>("LevelMenu").levelImages = images;
		Host.Step();
		Assert.Equal(new[] { true, false, false }, images.Select(i => i.levelImageNode.activeSelf));
	}

	[Fact]
	public void StoreHintChainsHandOver()
	{
		// Only the hint and the tooltip marked as active at start show first, even though first is
		// created after second. Each hands over when its one-second timeout passes, which 1.1
		// seconds of frames covers. After another 1.1 seconds nothing is left showing.
		HelpText second = Help("Second", null, "second", false);
		HelpText first = Help("First", null, "first", true);
		first.helpTimeOut = second.helpTimeOut = 1;
		first.nextHelp = second;
		ToolTip tipB = Tip("TipB", null, 1);
		var tipA = Add<ToolTip>("TipA");
		tipA.activeOnStart = true;
		tipA.toolTipTimeout = 1;
		tipA.nextToolTip = tipB;
		Host.Step();
		Assert.Equal(new object[] { "first" }, GUI.drawn);
		Assert.True(tipA.gameObject.activeSelf);
		Assert.False(tipB.gameObject.activeSelf);
		Host.Run(1.1f);
		Assert.Equal(new object[] { "second" }, GUI.drawn);
		Assert.False(tipA.gameObject.activeSelf);
		Assert.True(tipB.gameObject.activeSelf);
		Host.Run(1.1f);
		Assert.Empty(GUI.drawn);
		Assert.False(tipB.gameObject.activeSelf);
	}

	/// <summary>
	/// Every panel starts inactive. The options saved before each call decide which panel the
	/// manager shows after its start.
	/// </summary>
	static InstructionManager Instructions(string name)
	{
		var m = Add<InstructionManager>(name);
		m.instructionParent = Inactive(name + "Parent");
		m.howToPlayInstructionJoyStick = Inactive(name + "Joy");
		m.howToPlayInstructionTouch = Inactive(name + "Touch");
		m.storeInstruction = Inactive(name + "Store");
		Host.Step();
		return m;
	}

	[Fact]
	public void StoreInstructionsFollowCountsAndFlagIsWritten()
	{
		// Loads an empty park_scene, so the managers run with that scene as the loaded level.
		Host.RegisterLevel("park_scene", () => { });
		Application.LoadLevel("park_scene");
		InstructionManager fresh = Instructions("Fresh");
		// A fresh player gets no how-to panel after 1.1 seconds. With 2 rounds and a best of 1 the
		// joystick panel shows, and with ControlMethod set to clickNav the touch panel shows.
		// Store instructions show only for the fresh player.
		Store.SetPlayerOption("Rounds", 2);
		Store.SetPlayerOption("HighScore", 1);
		InstructionManager joy = Instructions("Joy");
		Store.SetPlayerOption("ControlMethod", "clickNav");
		InstructionManager touch = Instructions("Touch");
		Assert.False(joy.instructionParent.activeSelf);
		Host.Run(1.1f);
		Assert.False(fresh.instructionParent.activeSelf);
		Assert.True(joy.instructionParent.activeSelf && joy.howToPlayInstructionJoyStick.activeSelf);
		Assert.False(joy.howToPlayInstructionTouch.activeSelf);
		Assert.True(touch.howToPlayInstructionTouch.activeSelf);
		Assert.False(touch.howToPlayInstructionJoyStick.activeSelf);
		joy.ShowStoreInstructions();
		fresh.ShowStoreInstructions();
		Assert.False(joy.storeInstruction.activeSelf);
		Assert.True(fresh.instructionParent.activeSelf && fresh.storeInstruction.activeSelf);

		// Enabling the component writes its flag as 1, and the reload shows that the flag reached
		// the file.
		Add<WriteFlagOnEnable>("Flag").flagName = "StoreHelpShown";
		Host.Step();
		PlayerPrefs.Reload();
		Assert.Equal(1, Store.GetPlayerOption("StoreHelpShown", 0));
	}

	[Fact]
	public void StorePlayerDataEncryptedAndReadBack()
	{
		Store.SetPlayerOption("int", 42);
		Store.SetPlayerOption("text", "plain words");
		Store.SetPlayerOption("float", 2.5f);
		// The raw PlayerPrefs strings differ from the plain values, so values are stored encoded.
		// After ForceWrite and a reload, each value reads back as it was set.
		Assert.NotEqual("42", PlayerPrefs.GetString("int"));
		Assert.NotEmpty(PlayerPrefs.GetString("text"));
		Assert.DoesNotContain("plain", PlayerPrefs.GetString("text"));
		Assert.NotEqual("2.5", PlayerPrefs.GetString("float"));
		Store.ForceWrite();
		PlayerPrefs.Reload();
		Assert.Equal(42, Store.GetPlayerOption("int", 0));
		Assert.Equal("plain words", Store.GetPlayerOption("text", string.Empty));
		Assert.Equal("plain words", Store.GetPlayerOption<string>("text", null));
		Assert.Equal(2.5f, Store.GetPlayerOption("float", 0f));
		// A missing key returns the given default. The exception is a string with a null default,
		// which reads as the empty string.
		Assert.Equal(0, Store.GetPlayerOption("missing", 0));
		Assert.Equal(0f, Store.GetPlayerOption("missing", 0f));
		Assert.Equal(string.Empty, Store.GetPlayerOption<string>("missing", null));
	}
}
