/*
 * Builds the park level in code, the way a scene file would. Load registers two level names with
 * Host and loads the park. The constructor creates objects through the Scene helpers and sets
 * their public fields. It works in an order where each object exists before another object's field
 * points to it. Baldy builds one sleeping enemy with its chase, click target and watermelon
 * children. BuildStore builds the hidden store with its radar listing, forest button, inventory,
 * transactions and order form.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Scene;

/// <summary>
/// The park level as its scene would hold it: the player, the camera, the ground, two sleeping
/// baldies, spawn pads, the HUD, the game's managers, a coin, a coffee power-up and the store.
/// </summary>
public class Park
{
	/// <summary>
	/// Assigned only by the factories that Load registers, so it holds the Park built last and is
	/// null before any registered level is built.
	/// </summary>
	public static Park current;

	/// <summary>
	/// store is assigned in BuildStore and rating just before the coin; both are built inactive.
	/// </summary>
	public GameObject player, store, rating;
	public Camera camera;
	/// <summary>
	/// Built by Baldy; Program slaps index 0, which is also the GUI's starting lastSpawnedEnemy.
	/// </summary>
	public EnemyEventListener[] baldies;
	public GUIManager gui;
	public GameEventListener events;
	public CoinManager coins;
	public LevelManager levels;
	/// <summary>
	/// The button whose levelFileName is forest_scene; it is the only LevelNavigator handed to
	/// LevelManager.
	/// </summary>
	public LevelNavigator forest;
	public SoundManager sound;
	public SpawnManager spawner;
	public Coin coin;
	public PowerUp coffee;
	public ToolTip slapCloserTip;
	public EquipManager equipManager;
	public EquippablePowerUpBehaviour radarEquippable;
	public AdManager ads;
	public FacebookConnector facebook;
	public TransactionManager transactions;
	public ItemOrderForm orderForm;
	public Inventory inventory;
	public StoreItemListing radarListing;
	public EquipPopup equipPopup;

	/// <summary>Registers the levels with the host and loads the park.</summary>
	public static Park Load()
	{
		Host.Reset();
		// Both factories build the same layout and assign current; forest_scene is the name the
		// forest button carries in levelFileName.
		Host.RegisterLevel("park_scene", () => current = new Park());
		Host.RegisterLevel("forest_scene", () => current = new Park());
		Application.LoadLevel("park_scene");
		// current is read after LoadLevel, and nothing else here assigns it.
		return current;
	}

	Park()
	{
		// The parent of the HUD, the tooltips and the store.
		Transform ui = Add<Transform>("Canvas");
		camera = Add<Camera>("Main Camera", null, new Vector3(0, 10, 0));
		// The tag lets Camera.main find this camera, which Program and Scene.Tap use to turn world
		// points into screen points.
		camera.tag = "MainCamera";
		// An orthographic size of 8 is half the view's height, so 16 world units fit from top to
		// bottom.
		camera.orthographicSize = 8;
		var ground = Add<BoxCollider>("Ground");
		ground.size = new Vector3(100, 1, 100);
		// The box is centred 0.5 below the origin and has a height of 1, so its top face lies at y
		// 0, where the player, coin and baldies stand.
		ground.center = new Vector3(0, -0.5f, 0);

		player = new GameObject("Player");
		player.AddComponent<Animator>();
		player.AddComponent<ClickNavigation>();

		sound = Add<SoundManager>("SoundManager");
		// Both sources sit on the manager's own object; SoundManager plays chaseSound on the first
		// strike and highScoreSound on a high score.
		sound.chaseSound = sound.gameObject.AddComponent<AudioSource>();
		sound.highScoreSound = sound.gameObject.AddComponent<AudioSource>();

		ads = Add<AdManager>("AdManager");
		// Kept local and handed to Rating further down, so the game-over panel has an AdMobManager
		// to request an interstitial from.
		var admob = Add<AdMobManager>("AdMob");
		facebook = Add<FacebookConnector>("FacebookConnector");
		facebook.popupPanel = Inactive("FacebookPopup", ui);
		facebook.popupText = Label("FacebookPopupText", facebook.popupPanel.transform);
		facebook.scoreBoard = Add<ScoreBoard>("ScoreBoard", ui);
		facebook.scoreBoard.text = facebook.scoreBoard.gameObject.AddComponent<Text>();
		// The scoreboard gets its Text before it is hidden, so ScoreBoard.PlotScores has a target
		// even while it is inactive.
		facebook.scoreBoard.gameObject.SetActive(false);

		equipManager = Add<EquipManager>("EquipManager");
		radarEquippable = Add<EquippablePowerUpBehaviour>("RadarEquippable");
		radarEquippable.powerUpName = EquipAssets.RadarAsset;
		radarEquippable.equipManager = equipManager;
		radarEquippable.powerUpTriggerIcon = Add<Image>("RadarIcon", ui).gameObject;
		radarEquippable.isUsedUpOnCaught = true;
		radarEquippable.isUsedUpOnTrigger = false;

		gui = Add<GUIManager>("GUIManager", ui);
		spawner = Add<SpawnManager>("SpawnPads");
		// SpawnManager.Spawn picks a pad with Random.Range over the array length, so a copy can
		// appear at either of these two.
		spawner.spawnPads = new[] { Add<Transform>("SpawnPad1", null, new Vector3(10, 0, 10)), Add<Transform>("SpawnPad2", null, new Vector3(-10, 0, -10)) };
		spawner.guiManager = gui;
		events = Add<GameEventListener>("GameEventListener");
		coins = Add<CoinManager>("CoinManager");
		levels = Add<LevelManager>("LevelManager");
		// A 2 second timeout, shorter than Tip's default of 5; this one tip is handed to every
		// baldy.
		slapCloserTip = Tip("SlapCloserTip", ui, 2f);

		// Baldy reads player, gui, spawner, events and slapCloserTip, so all of them must be built
		// before this line.
		baldies = new[] { Baldy("Baldy", new Vector3(6, 0, 0)), Baldy("Baldy2", new Vector3(-8, 0, 8)) };

		gui.scoreText = Label("ScoreText", ui);
		gui.highScoreText = Label("HighScoreText", ui);
		gui.iconTexture = Blank();
		gui.iconImage = Add<Image>("Icon", ui);
		gui.powerUpIconTexture = Add<Image>("PowerUpIcon", ui);
		gui.powerUpText = Blank(128, 32);
		gui.runText = Blank(256, 64);
		gui.highScoreBanner = Blank(256, 64);
		gui.watermelonHeadText = Blank(256, 64);
		gui.sentinelText = Blank(256, 64);
		gui.soundManager = sound;
		gui.radar = Add<Image>("Radar", ui);
		gui.radar.rectTransform.rect = new Rect(0, 0, 200, 200);
		gui.radarArrow = Add<Image>("RadarArrow", ui);
		gui.player = player;
		gui.lastSpawnedEnemy = baldies[0].gameObject;
		gui.plotImage = Add<Image>("RadarPlot", ui);
		// Only the slap help starts visible; the radar and compass help are built hidden.
		gui.beforeCompassRadarHelpText = Help("SlapHelp", ui, "Tap a sleeping baldy to slap it", true);
		gui.radarHelpText = Help("RadarHelp", ui, "The radar shows every baldy", false);
		gui.compassHelpText = Help("CompassHelp", ui, "The arrow points to the last baldy", false);
		gui.compassToolTip = Tip("CompassTip", ui);
		gui.radarToolTip = Tip("RadarTip", ui);
		gui.previousCompassRadarToolTip = Tip("SlapTip", ui);
		gui.facebookConnector = facebook;
		gui.radarEquippable = radarEquippable;
		gui.floatingArrow = Add<FloatingArrow>("FloatingArrow", ui);
		gui.floatingArrow.arrowStartReference = player.transform;

		coins.coinIconAnimator = Add<Animator>("CoinIcon", ui);
		coins.currentCoinsText = Label("CoinsText", ui, "0");

		levels.levelUnlockToolTip = Tip("LevelUnlockTip", ui);
		// The text is a format with a {0} slot, and Program prints it as the unlock announcement
		// at game over.
		levels.levelUnlockText = Label("LevelUnlockText", levels.levelUnlockToolTip.transform, "{0} unlocked!");

		rating = Inactive("Rating", ui);
		events.rating = rating.AddComponent<Rating>();
		// Rating.OnCaught requests an interstitial only when admob is set; a null admob skips the
		// ad, but the round is still counted.
		events.rating.admob = admob;

		coin = Add<Coin>("Coin", null, new Vector3(4.5f, 0, 2));
		coin.gameObject.AddComponent<Animator>();
		coin.gameObject.AddComponent<Rigidbody>();
		coin.gameObject.AddComponent<BoxCollider>();
		coin.player = player;
		coin.coinManager = coins;
		coin.pickupDistance = 1;

		coffee = Add<PowerUp>("Coffee", null, new Vector3(-4, 0, -4));
		coffee.tag = "PowerUp";
		coffee.gameObject.AddComponent<Animator>();
		coffee.gameObject.AddComponent<AudioSource>().clip = new AudioClip { length = 2 };
		coffee.gameEventListener = events;
		coffee.player = player;
		coffee.guiManager = gui;

		// BuildStore needs coins, levels, ads, facebook, gui and equipManager from above, and it
		// assigns store, so storeContainer can only be set after it.
		BuildStore(ui);
		events.guiManager = gui;
		events.levelManager = levels;
		events.coinManager = coins;
		// An empty list, so no power-up is registered as awardable in this level.
		events.awardablePowerUps = new List<AwardablePowerUpBehaviour>();
		events.storeContainer = store;
	}

	EnemyEventListener Baldy(string name, Vector3 position)
	{
		var enemy = Add<EnemyEventListener>(name, null, position);
		GameObject go = enemy.gameObject;
		go.tag = "Neutral";
		var chase = go.AddComponent<DestinationChar>();
		chase.checkPoints = new Transform[0];
		chase.checkPointWaitTime = new float[0];
		chase.checkPointAnimStateParams = new string[0];
		chase.checkPointQueue = new List<DestinationTime>();
		chase.destinationTransform = player.transform;
		// The chase targets the player but starts disabled and has no checkpoints, so the baldy
		// stays put until something enables it.
		chase.enabled = false;
		go.AddComponent<NavMeshAgent>().speed = 3;
		go.AddComponent<Animator>().AddEvent("Anger", "WakeUpBaldy", 1f);
		// Three plain audio sources sit on the baldy itself; none is given a clip here.
		for (int i = 0; i < 3; i++) go.AddComponent<AudioSource>();

		var body = Add<Renderer>("Body", go.transform);
		body.sharedMaterials = new[] { new Material(new Shader { name = "Diffuse" }) { name = "BaldyHead", mainTexture = Blank() } };
		var head = Add<BoxCollider>("Head", go.transform, new Vector3(0, 1.5f, 0));
		// Clicks on the head collider go to the EnemyEventListener; Program slaps by tapping this
		// Head's position.
		head.gameObject.AddComponent<Clickable>().clickListenerBehaviour = enemy;

		var melon = Add<AudioSource>("Watermelon", go.transform, new Vector3(0, 1.5f, 0)).gameObject;
		melon.AddComponent<ParticleSystem>();
		Add<Transform>("WatermelonMesh", melon.transform);
		// The watermelon, with its particle system and mesh child, starts inactive under the
		// baldy.
		melon.SetActive(false);

		enemy.distance = 1f;
		enemy.bodyGameObj = body.gameObject;
		enemy.guiManager = gui;
		enemy.spawnManager = spawner;
		enemy.gameEventListener = events;
		enemy.slappedTexture = Blank();
		enemy.invisibleShader = new Shader { name = "Invisible" };
		enemy.waterMelon = melon;
		enemy.watermelonParticleSystem = go.AddComponent<ParticleSystem>();
		enemy.slapCloserToolTip = slapCloserTip;
		return enemy;
	}

	void BuildStore(Transform ui)
	{
		// The store is built inactive. Its children stay active themselves but are hidden until
		// the store is shown, which Program checks through activeInHierarchy.
		store = Inactive("Store", ui);
		Transform shop = store.transform;
		coins.currentStoreCoinsText = Label("StoreCoinsText", shop, "0");

		GameObject items = Add<Transform>("StoreItems", shop).gameObject;
		radarListing = Add<StoreItemListing>("RadarListing", items.transform);
		radarListing.assetName = EquipAssets.RadarAsset;
		radarListing.coinCost = 5;
		radarListing.minScore = 1;
		radarListing.adRequirement = false;
		radarListing.itemDescription = "Shows every baldy around you";
		radarListing.itemIcon = Add<Image>("ItemIcon", radarListing.transform);
		radarListing.itemIcon.sprite = BlankSprite();
		Label("ItemName", radarListing.itemIcon.transform, "Radar");
		// These labels and icons are kept in no field; they exist only as children of the listing.
		Label("CoinReqText", radarListing.transform);
		Label("MinScoreText", radarListing.transform, "Best {0}");
		Label("PlusAdText", radarListing.transform, "+");
		Add<Image>("AdIcon", radarListing.transform);
		Add<Image>("FbIcon", radarListing.transform);

		forest = Add<LevelNavigator>("ForestButton", shop);
		forest.gameObject.AddComponent<Button>();
		// Must equal the level name registered in Load.
		forest.levelFileName = "forest_scene";
		forest.levelName = "Forest";
		forest.minimumRequiredScore = 1;
		forest.levelTextField = Label("ForestText", forest.transform);
		levels.levels = new List<LevelNavigator> { forest };

		// An inactive template; its InventorySelection gets its inventory once Inventory exists
		// below.
		GameObject template = Inactive("InventoryItem", shop);
		template.AddComponent<Image>();
		var selection = template.AddComponent<InventorySelection>();
		Label("ItemNameText", template.transform);
		selection.equipText = Label("EquippedText", template.transform, "Equipped");
		selection.equipText.gameObject.SetActive(false);

		inventory = Add<Inventory>("Inventory", shop);
		selection.inventory = inventory;
		inventory.storeParentGameObject = items;
		inventory.inventoryItemTemplate = template;
		inventory.equipManager = equipManager;
		inventory.equipText = Label("EquipText", shop);

		equipPopup = Add<EquipPopup>("EquipPopup", shop);
		equipPopup.inventory = inventory;
		equipPopup.equipImage = Add<Image>("EquipImage", equipPopup.transform);
		equipPopup.gameObject.SetActive(false);

		transactions = Add<TransactionManager>("TransactionManager", shop);
		transactions.adManager = ads;
		transactions.facebookConnector = facebook;
		transactions.coinManager = coins;
		transactions.guiManager = gui;
		transactions.inventory = inventory;
		transactions.transactionPopupPanel = Inactive("TransactionPopup", shop);
		transactions.transactionPopupText = Label("TransactionPopupText", transactions.transactionPopupPanel.transform);
		transactions.inputBlockingOverlayPanel = Inactive("InputBlockingOverlay", shop);
		// The transaction manager holds the same EquipPopup object as the order form.
		transactions.equipPopupPanel = equipPopup.gameObject;

		orderForm = Add<ItemOrderForm>("OrderForm", shop);
		orderForm.quantityText = Label("QuantityText", orderForm.transform);
		orderForm.coinReqText = Label("OrderCoinReqText", orderForm.transform);
		orderForm.titleText = Label("TitleText", orderForm.transform);
		orderForm.itemDescriptionText = Label("DescriptionText", orderForm.transform);
		orderForm.itemImage = Add<Image>("ItemImage", orderForm.transform);
		orderForm.transactionManager = transactions;
		orderForm.equipPopup = equipPopup;
	}
}
