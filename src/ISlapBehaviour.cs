public interface ISlapBehaviour {
	/// <summary>
	/// True when the slap woke the enemy.
	/// </summary>
	bool OnWakingSlap();
	void OnAdditionalSlap();
}
