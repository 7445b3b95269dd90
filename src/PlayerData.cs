/// <summary>
/// The member names are the storage keys.
/// </summary>
public enum PlayerData {
	BaldyRadar,
	Coins,
	ControlMethod,
	HighScore,
	LastCoinGrabTime,
	LastLevelPlayed,
	Rounds,
	ThousandSlap
}
