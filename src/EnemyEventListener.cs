/*
 * Per-enemy controller. A click slaps the enemy through the current slap behaviour, and on each
 * physics step a slapped enemy checks for player contact through the current collision behaviour.
 * Power-ups and the watermelon head swap these behaviours. Start caches the components, the audio
 * sources and the head's original shader and texture, which ResetEnemy and RevertWatermelonHead
 * later restore.
 */
using UnityEngine;
using System;
using AssemblyCSharp;

public class EnemyEventListener : InputEvenListener, Spawnable<EnemyEventListener> {

	private const string BALDY_MATERIAL_NAME = "BaldyHead";
	private const string BALDY_FACE_MATERIAL_NAME = "SlappedBaldyFace";

	/// <summary>
	/// Only a slapped enemy runs collision checks in FixedUpdate and can be re-enabled by
	/// WakeUpBaldy.
	/// </summary>
	public bool slapped = false;
	public float distance = 2.0f;

	public DestinationChar destinationChar;
	public NavMeshAgent navMeshAgent;

	public GUIManager guiManager;
	public PlayerControl playerControl;
	public GameObject joyStick;
	public SpawnManager spawnManager;

	public Texture slappedTexture;

	public GameObject bodyGameObj; //Body
	public Animator animator;
	public AudioSource slap;
	public AudioSource punch;
	public AudioSource growl;
	public GameObject playerObj;

	public GameObject waterMelon;
	public Shader invisibleShader;

	private IPlayerCollisionBehaviour playerCollisionBehaviour;

	public GameEventListener gameEventListener;
	private ISlapBehaviour slapBehaviour;

	public ParticleSystem watermelonParticleSystem;

	public HelpText slapCloserHelp;
	public ToolTip slapCloserToolTip;

	public Shader originalBaldHeadShader;
	public Texture originalBaldHeadTexture;

	public override void OnClick()
	{
		// A waking slap fails when the enemy is too far from the player; the enemy stays asleep
		// and the slap-closer tooltip is shown.
		if (!slapped) {
			if (slapBehaviour.OnWakingSlap()) {
				slapped = true;
				tag = Constants.TAG_HOSTILE;
			} else {
				slapCloserToolTip.Activate();
			}
		}else{
			slapBehaviour.OnAdditionalSlap();
			slapped = true;
		}
	}

	private void ChangeHeadShader(Shader shader){
		foreach (Material material in bodyGameObj.renderer.materials){
			// The prefix match also covers the runtime "(Instance)" copies of both head materials.
			if (material.name.StartsWith(BALDY_MATERIAL_NAME) || material.name.StartsWith(BALDY_FACE_MATERIAL_NAME)){
				material.shader = shader;
			}
		}
	}

	public void ChangeToWatermelonHead(){
		ChangeHeadShader (invisibleShader);
		waterMelon.SetActive (true);
		slapBehaviour = new WatermelonHeadSlapBehaviour (guiManager, animator, spawnManager, slap, growl, bodyGameObj, slappedTexture, this, waterMelon, watermelonParticleSystem, playerObj);
	}

	public void RevertWatermelonHead(){
		ChangeHeadShader (originalBaldHeadShader);
		waterMelon.SetActive (false);
		slapBehaviour = new DefaultSlapBehaviour (guiManager, animator, spawnManager, slap, growl, bodyGameObj, slappedTexture, this, playerObj);
	}

	public void WakeUpBaldy(){
		if (slapped) {
			destinationChar.enabled = true;
		}
	}

	/// <summary>
	/// Returns an enemy to its unslapped state: navigation off, zero speed, original head texture
	/// and shader, and the default slap behaviour with the watermelon hidden.
	/// </summary>
	public void ResetEnemy(){
		destinationChar.enabled = false;
		slapped = false;
		animator.SetFloat ("Speed", 0f);
		foreach (Material material in bodyGameObj.renderer.materials){
			if (material.name.StartsWith(BALDY_MATERIAL_NAME)){
				material.mainTexture = originalBaldHeadTexture;
				break;
			}
		}

		ChangeHeadShader (originalBaldHeadShader);

		RevertWatermelonHead ();
	}

	public EnemyEventListener CloneAt(Vector3 position, Quaternion rotation){
		EnemyEventListener enemy = Instantiate (this, position, rotation) as EnemyEventListener;

		// The clone is reset before it is returned, so every spawned enemy starts asleep with the
		// original head.
		enemy.ResetEnemy ();

		return enemy;
	}

	// Use this for initialization
	void Start () {
		destinationChar = GetComponent<DestinationChar>();
		navMeshAgent = GetComponent<NavMeshAgent>();

		joyStick = GameObject.Find("JoyStick");

		animator = GetComponent<Animator>();
		// The three AudioSource components are taken in order: slap, then punch, then growl. With
		// fewer than three components, indexing throws.
		AudioSource[] sounds = GetComponents<AudioSource>();
		slap = sounds[0];
		punch = sounds[1];
		growl = sounds[2];

		playerObj = GameObject.Find("Player");

		// These are read before any watermelon change, so later reverts restore the original look.
		foreach (Material material in bodyGameObj.renderer.materials){
			if (material.name.StartsWith(BALDY_MATERIAL_NAME)){
				originalBaldHeadShader = material.shader;
				break;
			}
		}

		foreach (Material material in bodyGameObj.renderer.materials){
			if (material.name.StartsWith(BALDY_MATERIAL_NAME)){
				originalBaldHeadTexture = material.mainTexture;
				break;
			}
		}

		ResetCollisionBehaviour ();
	}

	public void ResetCollisionBehaviour(){
		playerCollisionBehaviour = new DefaultPlayerCollisionBehaviour(playerObj, this, distance, guiManager, gameEventListener);
		slapBehaviour = new DefaultSlapBehaviour (guiManager, animator, spawnManager, slap, growl, bodyGameObj, slappedTexture, this, playerObj);
	}

	public void RemoveCollisionBehaviour(){
		playerCollisionBehaviour = new NoCollisionBehaviour ();
	}

	public void OnPowerUp(){
		playerCollisionBehaviour = new AttackCollisionBehaviour(playerObj, this, distance, gameEventListener);
	}

	void FixedUpdate(){
		if (slapped) {
			// Collision is checked before the update, so an attack behaviour can latch contact and
			// start pushing in the same step.
			playerCollisionBehaviour.OnCollision();

			playerCollisionBehaviour.OnUpdate();
		}
	}

	public void SelfDestruct(float time){
		string dispose = "Dispose";
		// Calls made while a Dispose is already scheduled are ignored, so the first requested
		// delay wins.
		if (!IsInvoking (dispose)) {
			Invoke (dispose, time);
		}
	}

	private void Dispose() {
		Destroy (gameObject);
	}

	public void PlayPunchSound()
	{
		if (!punch.isPlaying) {
			punch.Play();
		}
	}
}
