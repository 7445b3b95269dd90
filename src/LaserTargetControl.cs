/*
 * Aims a sibling LaserBeam at enemies and finishes them off. At most once every secondsToTarget,
 * it picks the nearest slapped enemy within distanceToTarget and points the beam at it. If the
 * beam is still on and the same enemy comes up again, that enemy is told to self-destruct.
 */
using UnityEngine;


[RequireComponent(typeof(LaserBeam))]
public class LaserTargetControl : MonoBehaviour {
	public float secondsToTarget = 0.5f;
	public float distanceToTarget = 20f;
	private LaserBeam laserBeam;
	private float lastTimeTargeted;
	private EnemyEventListener targetedEnemy;
	private float timeFirstLockedOnTarget;
	// Use this for initialization
	void Start () {
		laserBeam = GetComponent<LaserBeam> ();
		lastTimeTargeted = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// Checks are paced by lastTimeTargeted, which is set only when a new target is chosen.
		if (laserBeam.enabled && (Time.time - lastTimeTargeted > secondsToTarget)) {
			EnemyEventListener enemy = GetClosestEnemy();	
			if (enemy == null) {
				// No Enemies spawned for some reason.
				return;
			}
			if (Vector3.Distance(transform.position, enemy.transform.position) > distanceToTarget) {
				// Enemy out of range of slingshot
				return;
			}

			// Because lastTimeTargeted isn't reset on this path, SelfDestruct is requested again
			// on each frame while the enemy remains.
			if (laserBeam.IsLaserOn () && targetedEnemy != null && enemy == targetedEnemy) {
					targetedEnemy.SelfDestruct(0.5f);
					return;
			}
			targetedEnemy = enemy;
			laserBeam.destTransform = targetedEnemy.transform;
			lastTimeTargeted = Time.time;	
		}
	}

	public EnemyEventListener GetClosestEnemy() {
		EnemyEventListener[] enemies = (EnemyEventListener[])GameObject.FindObjectsOfType(typeof(EnemyEventListener));
		float closestDistance = Mathf.Infinity;
		EnemyEventListener closestEnemy = null;
		foreach (EnemyEventListener enemy in enemies) {
			// Enemies not yet slapped are ignored, so null comes back when none are slapped.
			if (!enemy.slapped) {
				continue;
			}
			float distance = Vector3.Distance (transform.position, enemy.transform.position);
			if (distance < closestDistance) {
				closestDistance = distance;
				closestEnemy = enemy;
			}
		}
		return closestEnemy;
	}

}
