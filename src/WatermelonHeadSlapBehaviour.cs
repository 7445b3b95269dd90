/*
 * Slap behaviour for an enemy wearing a watermelon head. The waking slap works as in the default
 * behaviour, and the next slap bursts the melon. The burst hides the melon mesh, emits particles,
 * stops navigation and collision, plays the death animation and the squish sound, and schedules
 * the enemy's destruction after three seconds.
 */
using UnityEngine;

class WatermelonHeadSlapBehaviour : DefaultSlapBehaviour
{
	private GameObject watermelon;
	private GameObject watermelonMesh;
	private AudioSource squishSound;
	private ParticleSystem particleSystem;

	private bool isSlappedAgain = false;

	public WatermelonHeadSlapBehaviour(GUIManager guiManager, Animator animator,
	                              SpawnManager spawnManager, AudioSource slapSound, AudioSource growlSound, GameObject bodyGameObj, Texture slappedTexture, EnemyEventListener enemy, GameObject watermelon, ParticleSystem particleSystem, GameObject playerObj)
		: base(guiManager, animator, spawnManager,slapSound, growlSound, bodyGameObj, slappedTexture, enemy, playerObj)
	{
		this.watermelon = watermelon;
		this.particleSystem = particleSystem;
		watermelonMesh = watermelon.transform.Find ("WatermelonMesh").gameObject;
		squishSound = watermelon.GetComponent<AudioSource> ();
	}

	public override void OnAdditionalSlap(){
		// Only the first additional slap bursts the melon; later ones do nothing.
		if (isSlappedAgain) {
			return;
		}
		
		isSlappedAgain = true;

		watermelonMesh.SetActive(false);
		watermelon.particleSystem.enableEmission = true;
		particleSystem.enableEmission = true;
		watermelon.particleSystem.Emit(10);
		particleSystem.Emit(10);

		Debug.Log ("Additional slap");
		// Clearing slapped stops the enemy's per-step collision checks.
		enemy.slapped = false;
		enemy.navMeshAgent.enabled = false;
		enemy.destinationChar.enabled = false;
		
		enemy.animator.SetTrigger("Death");
		
		squishSound.Play();

		enemy.SelfDestruct(3f);

		enemy.RemoveCollisionBehaviour ();

		GA.API.Design.NewEvent("WatermelonExplode");
	}
	
}
