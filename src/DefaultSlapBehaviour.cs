/*
 * Handles the slap that wakes an enemy. Only within two units of the player does the slap score,
 * anger the enemy, pass it to the spawn manager, play the slap and growl sounds and swap the head
 * texture. Subclasses override OnAdditionalSlap to react to later slaps; here it does nothing.
 */
using UnityEngine;

class DefaultSlapBehaviour : ISlapBehaviour{

	/// <summary>
	/// Unity names runtime material copies with an " (Instance)" suffix, so the head material is
	/// found by prefix match.
	/// </summary>
	protected const string BALDY_MATERIAL_NAME = "BaldyHead (Instance)";
	protected const float MINIMUM_RANGE = 2f;

	protected GUIManager guiManager;
	protected Animator animator;
	protected SpawnManager spawnManager;
	protected AudioSource slapSound;
	protected AudioSource growlSound;
	protected GameObject bodyGameObj;
	protected Texture slappedTexture;
	protected EnemyEventListener enemy;
	protected GameObject playerObj;


	public DefaultSlapBehaviour(GUIManager guiManager, Animator animator,
		SpawnManager spawnManager, AudioSource slapSound, AudioSource growlSound, GameObject bodyGameObj, Texture slappedTexture, EnemyEventListener enemy, GameObject playerObj)
	{
		this.guiManager = guiManager;
		this.animator = animator;
		this.spawnManager = spawnManager;
		this.slapSound = slapSound;
		this.growlSound = growlSound;
		this.bodyGameObj = bodyGameObj;
		this.slappedTexture = slappedTexture;
		this.enemy = enemy;
		this.playerObj = playerObj;
	}

	public DefaultSlapBehaviour(){
	}

	public virtual void OnAdditionalSlap(){
	}

	public bool OnWakingSlap(){
		bool isSlapped = false;

		// A false result lets the caller keep the enemy asleep and show a move-closer hint
		// instead.
		if (Vector3.Distance (enemy.transform.position, playerObj.transform.position) < MINIMUM_RANGE) {
			isSlapped = true;
			guiManager.IncrementScore ();
			Debug.Log ("Wake up baldy");
			animator.SetTrigger ("Anger");
			
			spawnManager.Spawn(enemy);
			
			slapSound.Play ();
			growlSound.Play (); 
			
			foreach (Material material in bodyGameObj.renderer.materials) {
				if (material.name.StartsWith (BALDY_MATERIAL_NAME)) {
					material.mainTexture = slappedTexture;
					break;
				}
			}
		}

		return isSlapped;
	}
}
