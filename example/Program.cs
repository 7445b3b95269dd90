/*
 * Plays a scripted round against the park, feeding each input through Input and Host.Step. Show
 * then prints the HUD, the positions and, once the player is caught, what EncryptedDataStore
 * saved.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It loads the park level and plays a round with a player's
/// input, printing after each step what the game shows.
/// </summary>
public static class Program
{
	public static void Main()
	{
		// A temp-file prefs path cleared with DeleteAll, so each run starts with no saved score,
		// coins or rounds.
		PlayerPrefs.path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "example-playerprefs.json");
		PlayerPrefs.DeleteAll();
		Park park = Park.Load();
		Host.Step();
		Show("The park is loaded", park);

		EnemyEventListener baldy = park.baldies[0];
		// The player is still at the origin, about 6 units from this baldy; Show reports whether
		// the slap-closer tip appeared.
		Scene.Tap(baldy.transform.Find("Head").position);
		Show("A tap on the baldy from afar", park);

		// The target (5, 0, 0) is 1 unit short of the baldy, and the walk stops once the player is
		// within 1.8, or after 300 frames.
		Walk(new Vector3(5, 0, 0), () => Vector3.Distance(park.player.transform.position, baldy.transform.position) < 1.8f);
		Show("Walked up to the baldy", park);

		Scene.Tap(baldy.transform.Find("Head").position);
		Show("The slap", park);

		Walk(park.coin.transform.position, () => park.coins.CurrentCoins > 0);
		Show("Picked up the coin", park);

		for (int frame = 0; frame < 300 && !park.events.IsGameOver; frame++) Host.Step();
		Show("Caught", park);

		Host.Run(4.1f);
		Show("Four seconds after the game over", park);

		Host.Run(1f);
		// Reads Park.current rather than park, so it shows whichever Park a level load built last.
		Show("Five seconds after the game over", Park.current);
	}

	/// <summary>Holds the mouse button over a point of the ground until the condition holds.</summary>
	static void Walk(Vector3 target, Func<bool> until)
	{
		// Camera.main needs the MainCamera tag set in Park.
		Input.mousePosition = Camera.main.WorldToScreenPoint(target);
		Input.SetMouseButton(0, true);
		for (int frame = 0; frame < 300 && !until(); frame++) Host.Step();
		Input.SetMouseButton(0, false);
		// The extra step lets a frame run with the button up, as Scene.Tap does.
		Host.Step();
	}

	static void Show(string step, Park park)
	{
		Console.WriteLine("== " + step + " (" + Application.loadedLevelName + ", " + Time.timeSinceLevelLoad.ToString("F1") + " s)");
		Console.WriteLine("   " + park.gui.scoreText.text + "   " + park.gui.highScoreText.text + "   coins: " + park.coins.currentCoinsText.text);
		if (park.slapCloserTip.gameObject.activeSelf) Console.WriteLine("   tooltip: slap closer");
		Console.WriteLine("   player at " + park.player.transform.position);
		foreach (EnemyEventListener enemy in UnityEngine.Object.FindObjectsOfType(typeof(EnemyEventListener)))
			Console.WriteLine("   " + enemy.name + " at " + enemy.transform.position + (enemy.slapped ? ", awake" : ", asleep"));
		if (park.events.IsGameOver)
		{
			IDataStore saved = EncryptedDataStore.Instance();
			Console.WriteLine("   game over: best " + park.gui.LevelHighScore + ", saved best " + saved.GetPlayerOption(PlayerData.HighScore.ToString(), 0)
				+ ", saved coins " + saved.GetPlayerOption(PlayerData.Coins.ToString(), 0) + ", announced: " + park.levels.levelUnlockText.text);
		}
		if (park.store.activeInHierarchy) Console.WriteLine("   the store is open, coins: " + park.coins.currentStoreCoinsText.text);
		if (Host.exceptions.Any()) Console.WriteLine("   errors: " + string.Join("; ", Host.exceptions.Select(e => e.Message)));
	}
}
