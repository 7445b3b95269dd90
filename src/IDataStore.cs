/// <summary>
/// Player options kept between sessions, each under its own string key.
/// </summary>
public interface IDataStore {
	void SetPlayerOption<T>(string option, T value);
	T GetPlayerOption<T>(string option, T defaultValue);
	void ForceWrite();
}
