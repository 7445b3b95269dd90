/*
 * Drives the in-game HUD: score and level-best text, timed banners drawn in OnGUI, and the switch
 * between radar and compass. Flags such as showRunText and isSentinel are set by event methods and
 * cleared later through Invoke, and OnGUI draws at most one banner per call. Scores are saved
 * through the shared encrypted data store at game over, along with analytics events. Each frame
 * Update gathers the enemies to track and hands them to whichever IPlottable Start or RadarToggle
 * last chose.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;
using AssemblyCSharp;

public class GUIManager : MonoBehaviour {
	private const string SCORE_KEY = "ScoreKey";
	private const string SCORE_TEXT = "SCORE: {0} x ";
	private const string HIGHSCORE_TEXT = "HIGHSCORE: {0}";

	[SerializeField] public Text scoreText;
	[SerializeField] public Text highScoreText;
	[SerializeField] public Texture iconTexture;
	[SerializeField] public Image iconImage;
	[SerializeField] public Image powerUpIconTexture;
	[SerializeField] public Texture powerUpText;
	[SerializeField] public Texture runText;
    [SerializeField] public Texture highScoreBanner;
	[SerializeField] public Texture watermelonHeadText;
	[SerializeField] public Texture sentinelText;
	[SerializeField] public SoundManager soundManager;
	[SerializeField] public int yPadding = 0;
	[SerializeField] public int xPadding = 0;
	[SerializeField] public Image radar;
	[SerializeField] public Image radarArrow;
	[SerializeField] public GameObject player;
	[SerializeField] public GameObject lastSpawnedEnemy;
    [SerializeField] public Image plotImage;
	[SerializeField] public HelpText beforeCompassRadarHelpText;
	[SerializeField] public HelpText radarHelpText;
	[SerializeField] public HelpText compassHelpText;
	[SerializeField] public ToolTip compassToolTip;
	[SerializeField] public ToolTip radarToolTip;
	[SerializeField] public ToolTip previousCompassRadarToolTip;
	[SerializeField] public FacebookConnector facebookConnector;
	[SerializeField] public EquippablePowerUpBehaviour radarEquippable;
	[SerializeField] public FloatingArrow floatingArrow;

	/// <summary>
	/// Banner heights are multiplied by this 4/3 factor; widths are not.
	/// </summary>
	private float aspectRatioFactor = 1.3333334f;
    private int score;
    private int highScore;
    private int levelHighScore;
    private GUIScaler guiScaler;
	/// <summary>
	/// Starts at 0.1 and grows only in ShowRunBanner, driving the run banner's scale.
	/// </summary>
	private float firstSlapTime = 0.1f;
    private string levelHighScoreKey;
	private bool showRunText;
	private bool isPowerUp;
	private bool isPowerFading;
	private bool isHighScore;
	private bool isWatermelonHead;
	private bool isSentinel;

	private IPlottable baldyRadar;
    private IDataStore dataStore;

    public int Score
    {
        get { return score; }
    }

    public GameObject LastSpawnedEnemy
    {
        get { return lastSpawnedEnemy; }
        set { lastSpawnedEnemy = value; }
    }

    public int LevelHighScore
    {
        get { return levelHighScore; }
    }

	public List<GameObject> SpawnedEnemies { get; set; }

	public bool disableOnGUI;

	private void Start() {
        // Level bests are stored under a separate key for each scene name.
        levelHighScoreKey = string.Format (Constants.LEVEL_HIGHSCORE, Application.loadedLevelName);

		dataStore = EncryptedDataStore.Instance ();
		guiScaler = new GUIScaler();

		// The current field value, 0, is the default, so a missing key reads as 0.
		levelHighScore = dataStore.GetPlayerOption(levelHighScoreKey, levelHighScore);
		highScore = dataStore.GetPlayerOption(PlayerData.HighScore.ToString(), highScore);

		// In this scene only, an existing overall best seeds an empty level best and is saved
		// under the level key.
		if (Application.loadedLevelName == "park_scene") {
			if (highScore > 0 && levelHighScore == 0)
			{
				levelHighScore = highScore;
				dataStore.SetPlayerOption(levelHighScoreKey, levelHighScore);
			}
		}

		UpdateScore ();

		// Start chooses between radar and compass once; RadarToggle switches them later. An earned
		// radar's stored expiry is empty when none was earned.
		string radarExpiry = dataStore.GetPlayerOption(PlayerData.BaldyRadar.ToString(), string.Empty);
		// The radar is used when it is equipped, or when a stored expiry parses to a time still in
		// the future.
		if (radarEquippable.equipManager.IsEquipped(EquipAssets.RadarAsset.ToString())
			|| (radarExpiry != string.Empty && DateTime.Parse(radarExpiry) > DateTime.Now)) {
			SetBaldyRadar();
		} else {
			SetBaldyCompass();
		}

		if (floatingArrow != null) {
			floatingArrow.arrowStartReference = player.transform;
		}
	}

	private void UpdateScore() {
		scoreText.text = string.Format(SCORE_TEXT, score);
		highScoreText.text = string.Format(HIGHSCORE_TEXT, levelHighScore);
	}

	public void SetBaldyCompass() {
		if (baldyRadar != null) {
			// Destroys the old plottable's blips before it is replaced.
			baldyRadar.Clear();
		}
		baldyRadar = new BaldyCompass(radarArrow, player);

		// Reroutes the help-text and tooltip chains so the step after the shared one describes the
		// compass.
		beforeCompassRadarHelpText.nextHelp = compassHelpText;
		previousCompassRadarToolTip.nextToolTip = compassToolTip;
		radarArrow.enabled = true;
    }

	public void SetBaldyRadar() {
		if (baldyRadar != null) {
			baldyRadar.Clear();
		}
		// 26 world units from the player reach the radar's edge.
		baldyRadar = new BaldyRadar (radar, plotImage, 26f, player);
		radarArrow.enabled = false;

		beforeCompassRadarHelpText.nextHelp = radarHelpText;
		previousCompassRadarToolTip.nextToolTip = radarToolTip;
	}

	public void RadarToggle (bool setRadar) {
		if (setRadar) {
			SetBaldyRadar ();
		} else {
			SetBaldyCompass ();
		}
	}

	private void AdjustIconTexture() {
		if (isPowerUp) {

			if (isPowerFading) {
				Color currentColor = GUI.color;
				// Alpha follows sin(5t), one cycle about every 1.26 s; setting GUI.color also
				// tints the GUI drawing after it in this OnGUI call.
				currentColor.a = Mathf.Sin (Time.time * 5);
				GUI.color = currentColor;
				powerUpIconTexture.color = currentColor;
			}
			powerUpIconTexture.enabled = true;
			var powerUpPositionY = 240f;
			// Centres the texture horizontally on x = 320 in the scaled GUI space.
			var powerUpPositionX = 320 - (powerUpText.width / 2);

			GUI.DrawTexture (new Rect (powerUpPositionX, powerUpPositionY, powerUpText.width, powerUpText.height * aspectRatioFactor), powerUpText);
		}
		else {
			powerUpIconTexture.enabled = false;
		}
	}

	private void ShowRunBanner()
	{
		firstSlapTime += Time.deltaTime;
		
		// Example: t = 0.1 gives |-1/0.8| = 1.25, t = 0.3 gives 2.5, and t = 1.0 gives 1.0;
		// results under 0.8 are raised to 0.8.
		float bannerScale = -1 / (1 - firstSlapTime * 2);
		bannerScale = bannerScale < 0 ? bannerScale * -1 : bannerScale;
		bannerScale = bannerScale < 0.8f ? 0.8f : bannerScale;

		var positionX = 320 - (runText.width / 2) * bannerScale;
		var positionY = 240 - (runText.height / 2) * bannerScale;

		GUI.DrawTexture (new Rect (positionX, positionY, runText.width * bannerScale, runText.height * aspectRatioFactor * bannerScale), runText);
	}

    private void ShowHighScore()
    {
        ShowPulsingBanner(highScoreBanner);
    }

	private void ShowWatermelonHeadsBanner()
	{
		ShowPulsingBanner(watermelonHeadText);
	}

	private void ShowPulsingBanner(Texture banner)
	{
		// The scale pulses between 0.8 and 1 with a period of about 1.57 s, and the position keeps
		// the banner centred on (320, 240).
		float bannerScale = Mathf.Max(Mathf.Abs(Mathf.Sin(2*Time.time)), 0.8f);
		float positionX = 320 - (banner.width / 2) * bannerScale;
		float positionY = 240 - (banner.height / 2) * bannerScale;
		GUI.DrawTexture (new Rect (positionX, positionY, banner.width * bannerScale, banner.height * aspectRatioFactor * bannerScale), banner);
	}

	public void IncrementScore() {
		score++;
		UpdateScore ();

		// Only the first point shows the run banner, for 0.8 s, and plays the first-strike sound.
		if (score == 1) {
			showRunText = true;
			Invoke("TurnOffRunText", 0.8f);
			soundManager.OnFirstStrike();
		}
	}

	private void TurnOffRunText(){
		showRunText = false;
	}

	public void OnPowerUp() {

		GA.API.Design.NewEvent ("PowerUp");
		isPowerUp = true;
	}

	public void OnPowerFading() {
		isPowerFading = true;
	}

	public void OnPowerDown() {
		isPowerUp = false;
		isPowerFading = false;
		// The fade leaves the icon's alpha where it stopped; the next power-up shows it opaque.
		Color iconColor = powerUpIconTexture.color;
		iconColor.a = 1;
		powerUpIconTexture.color = iconColor;
	}

	public void OnGameOver() {
        // Post score on Facebook
		if (facebookConnector != null) {
			// Posts the larger of this round's score and the stored overall best.
			facebookConnector.PostScore(Math.Max(score, highScore));
		}

		// Example: overall best 30, level best 12 and score 20 save 20 as the level best only, and
		// the banner still shows two seconds later.
		if (score > highScore || score > levelHighScore) {
			GA.API.Design.NewEvent ("HighScore", score);
			Invoke("DoHighScore", 2f);

			if (score > highScore) {
				dataStore.SetPlayerOption(PlayerData.HighScore.ToString(), score);
			}

			dataStore.SetPlayerOption(levelHighScoreKey, score);

			// Flushes the store now so the new record survives an immediate reload.
			dataStore.ForceWrite ();
			levelHighScore = score;
		}

		CaptureAnalytics ();
	}

	private void CaptureAnalytics() {
		if (score == 1) {
			GA.API.Design.NewEvent ("FirstSlapGameOver", score);
		}

		// Ten buckets of width 5 cover scores 0–49; a score of 12 fires Score_<level>_10_to_15,
		// and 50 or more fires no bucket event.
		for (var i = 0; i < 10; i++)
		{
			scoreRange(i*5, i*5 + 5, score);
		}
		GA.API.Design.NewEvent ("TimeSinceLevelStart", Time.timeSinceLevelLoad);

	}

	private void scoreRange(int from, int to, int score) {

		// Lower bound inclusive, upper bound exclusive.
		if (score >= from && score < to) {
			var eventName = string.Format ("Score_{0}_{1}_to_{2}", Application.loadedLevelName, from, to);
			GA.API.Design.NewEvent (eventName, score);
		}
	}

	public void OnWatermelonHead() {
		GA.API.Design.NewEvent ("WatermelonHead");
		isWatermelonHead = true;
		Invoke("TurnOffWatermelonHeadBanner", 2f);
	}

	public void OnSentinel() {
		GA.API.Design.NewEvent ("Sentinel");
		isSentinel = true;
		Invoke("TurnOffSentinelBanner", 2f);
	}

	private void TurnOffWatermelonHeadBanner() {
		isWatermelonHead = false;
	}

	private void TurnOffSentinelBanner() {
		isSentinel = false;
	}

	private void DoHighScore() {
		isHighScore = true;
        soundManager.OnHighScore(); 

	}
	
	private void RestartLevel() {
		GA.API.Design.NewEvent ("RestartLevel");
		Application.LoadLevel(Application.loadedLevel);
	}
	
	private void OnGUI() {
        if (disableOnGUI) {
            return;
        }

        // Every GUI call between these two is drawn in the scaled design space.
        guiScaler.OnGUIStart();
        AdjustIconTexture();

		// Priority order: run banner, then high score, watermelon head and sentinel.
		if (showRunText) {
			ShowRunBanner();
		}
		else if (isHighScore) {
			ShowHighScore();
		}
		else if (isWatermelonHead) {
			ShowWatermelonHeadsBanner();
		}
		else if (isSentinel) {
			ShowPulsingBanner(sentinelText);
		}

        guiScaler.OnGUIEnd();
	}

	public void Update() {
		// A fresh list each frame, because the plottable removes nulls from the list it is given.
		var radarItems = new List<GameObject> ();

		if (SpawnedEnemies != null) {
			radarItems.AddRange (SpawnedEnemies);
		}

		if (floatingArrow != null) {
			// With no enemy spawned yet, or the last one destroyed, the arrow has no target.
			floatingArrow.ArrowTarget = lastSpawnedEnemy != null ? lastSpawnedEnemy.transform : null;
		}

		// Distinct drops the copy when the last spawned enemy is also in SpawnedEnemies, and the
		// null filter covers both sources.
		radarItems.Add(lastSpawnedEnemy);
		radarItems = radarItems
			.Distinct ()
			.Where(x => x != null)
			.ToList ();

		// Relies on Start having set baldyRadar, which Unity runs before the first Update.
		baldyRadar.Update (radarItems);

	}
}
