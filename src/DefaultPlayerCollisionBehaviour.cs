/*
 * Default outcome when a slapped enemy reaches the player: within the collision distance it
 * catches the player and ends the game once, then stops its own navigation and plays a punch
 * animation.
 */
using UnityEngine;

public class DefaultPlayerCollisionBehaviour : IPlayerCollisionBehaviour{
	private GameObject player;
	private EnemyEventListener enemy;
	private float distanceToCollide;
	private DestinationChar destinationChar;
	private NavMeshAgent navMeshAgent;
	private Animator animator;
	private GUIManager guiManager;
	private GameEventListener gameEventListener;

	public DefaultPlayerCollisionBehaviour(GameObject player, EnemyEventListener enemy, float distanceToCollide, GUIManager guiManager, GameEventListener gameEventListener){
		this.player = player;
		this.enemy = enemy;
		this.distanceToCollide = distanceToCollide;
		destinationChar = enemy.GetComponent<DestinationChar>();
		navMeshAgent = enemy.GetComponent<NavMeshAgent>();
		animator = enemy.GetComponent<Animator>();
		this.guiManager = guiManager;
		this.gameEventListener = gameEventListener;
	}

	public void OnUpdate(){

	}

	public void OnCollision(){
		float distance = Vector3.Distance (player.transform.position, enemy.transform.position);

		if (distance < distanceToCollide) {

			// This runs on every physics step while the enemy stays close, so IsGameOver keeps the
			// caught broadcast and the game-over call from repeating.
			if (player != null && !gameEventListener.IsGameOver) {
					player.gameObject.BroadcastMessage ("Caught");
					gameEventListener.OnGameOver();
			}

			destinationChar.enabled = false;
			navMeshAgent.enabled = false;

			animator.SetBool ("Punch", true);
		}
	}
}
