/// <summary>
/// Told when the round's first enemy is slapped awake and when the player is caught.
/// </summary>
public interface LevelEventListener {
	void OnFirstStrike();
	void OnCaught();
}
