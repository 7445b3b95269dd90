/// <summary>
/// Hooks an implementer supplies for each update and each player collision.
/// </summary>
public interface IPlayerCollisionBehaviour {
	void OnUpdate();
	void OnCollision();
}
