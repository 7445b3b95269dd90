/// <summary>
/// Equippable items; Park uses RadarAsset for both the radar's equippable and its store listing.
/// </summary>
public enum EquipAssets {
	RadarAsset,
	DoubleShotAsset,
	SlowClockAsset
}
