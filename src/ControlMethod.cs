/// <summary>
/// Ways the player can steer, separate from PlayerData.ControlMethod's storage key.
/// </summary>
public enum ControlMethod {
	joyStick,
	clickNav,
	moga
}
