/// <summary>
/// Adds nothing to PersistentMenuItem, so it shows the stored radar expiry.
/// </summary>
public class RadarMenuItem : PersistentMenuItem {
}
