/*
 * Kick reaction used while a power-up is active. When the player comes within range of a slapped
 * enemy, the enemy stops navigating, plays its caught animation and punch sound, and is handed to
 * the game listener for disposal after two seconds. After that it is pushed away from the player
 * on every later update. OnUpdate does nothing until OnCollision has set the collided flag.
 */
using UnityEngine;

public class AttackCollisionBehaviour : IPlayerCollisionBehaviour{
	private Vector3 hitDirection;
	private EnemyEventListener enemy;
	private GameObject player;
	/// <summary>
	/// Latches on the first contact and is never cleared, so the kick, the sound and the disposal
	/// request happen once per enemy.
	/// </summary>
	private bool isCollided = false;
	private float distanceToCollide;

	private DestinationChar destinationChar;
	private NavMeshAgent navMeshAgent;
	private Animator animator;
	private Animator playerAnimator;
	private GameEventListener gameEventListener;

	public AttackCollisionBehaviour(GameObject player, EnemyEventListener enemy, float distanceToCollide, GameEventListener gameEventListener){
		this.player = player;
		this.enemy = enemy;
		this.distanceToCollide = distanceToCollide;
		destinationChar = enemy.GetComponent<DestinationChar>();
		navMeshAgent = enemy.GetComponent<NavMeshAgent>();
		animator = enemy.GetComponent<Animator>();
		playerAnimator = player.GetComponent<Animator>();
		this.gameEventListener = gameEventListener;
	}

	public void OnUpdate(){
		if (isCollided) {
			// hitDirection is a world-space vector and not normalized, so the push speed grows with
			// the distance at the moment of contact.
			enemy.transform.Translate (hitDirection * Time.deltaTime * 5f, Space.World);
		}
	}

	public void OnCollision(){
		float distance = Vector3.Distance (player.transform.position, enemy.transform.position);

		if (distance < distanceToCollide && !isCollided) {
			hitDirection = enemy.transform.position - player.transform.position;

			navMeshAgent.enabled = false;
			destinationChar.enabled = false;

			isCollided = true;
			animator.SetBool("Caught", true);
			playerAnimator.SetTrigger("Kick");
			if (!enemy.punch.isPlaying){
				enemy.punch.Play();
			}
			animator.speed = 4;

			gameEventListener.DisposeEnemy(enemy, 2.0f);

			GA.API.Design.NewEvent("PowerUpKick");
		}
	}
}
