public interface IEquipManager {
	bool IsEquipped(string assetName);
	/// <summary>
	/// False when the asset was equipped already and is now taken off.
	/// </summary>
	bool Equip(string assetName);
}
