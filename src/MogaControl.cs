/*
 * Moves and turns the player from a controller stick plus on-screen button input, and lets the
 * player slap enemies. Each frame, Update retries controller setup, adds stick axes to the held
 * button direction, and normalizes the sum. MovePlayer then feeds the result to the character
 * controller and animator. Enabling or disabling the component switches the status panel, manager
 * script and input updates to match.
 */
using UnityEngine;
using System.Linq;

public class MogaControl : MonoBehaviour {

	private const string playerName = "Player";

	private GameObject player;

	public CharacterController controller;
	public Animator animator;
	public float maximumPlayerVelocity = 3.5f;


	public Moga_ControllerManager mogaManagerScript;
	public GameObject mogaManagerObject;
	//the Moga controller buttons
	//changeable in the hardware controller
	KeyCode aButtonKeyCode;
	KeyCode bButtonKeyCode;
	KeyCode xButtonKeyCode;
	KeyCode yButtonKeyCode;

	bool mogaFound = false;

	public UnityEngine.UI.Text mogaStatus;

	//Wrapper gameobject for the status
	public GameObject mogaStatusPanelGameObject;

	
	private Vector3 moveDir;
	// The direction that SendInput's buttons hold until their release; Update adds it to the axes.
	private Vector3 buttonMoveDir;
	
	public void OnEnable() {
		// ToggleMoga uses the panel without checking it, so OnDisable has the same guard.
		if(mogaStatusPanelGameObject){
			ToggleMoga(true);
		}
	}


	private void ToggleMoga(bool toggle){
		mogaStatusPanelGameObject.SetActive(toggle);
		
		if (mogaManagerScript != null) {
			mogaManagerScript.enabled = toggle;
			if(toggle)
				mogaManagerScript.Init();
		}
		
		Moga_Input.UpdateEnable = toggle;
	}
	
	public void OnDisable() {
		if(mogaStatusPanelGameObject){
			ToggleMoga(false);
		}
	}
	
	void Start () {
		Moga_Input.RegisterMogaController();
		player = GameObject.Find(playerName);
		InitMoga();
	}

	/// <summary>
	/// Key 96 slaps. Keys 19 and 20 set z to +1 and -1, and 22 and 21 set x to -1 and +1. Each call
	/// replaces the whole direction, so only the last key counts. A release gives a zero vector.
	/// </summary>
	public void SendInput(int buttonKey, bool release = false) {
		if(buttonKey == 96){
			Slap ();
		}

		if(buttonKey == 19 ||
		   buttonKey == 20 ||
		   buttonKey == 21 ||
		   buttonKey == 22){
			float moveZ = 0f;
			float moveX = 0f; 
			if(buttonKey == 19){
				moveZ = release ? 0f : 1f;
			}
			if(buttonKey == 20){
				moveZ = (release ? 0f : -1);
			}
			if(buttonKey == 22){
				moveX = release? 0f : -1;
			}
			if(buttonKey == 21){
				moveX =  release ? 0f : 1;
			}

			moveZ *= maximumPlayerVelocity;
			moveX *= maximumPlayerVelocity;
			buttonMoveDir = new Vector3(moveX, 0f, moveZ);
			// Normalizing cancels the velocity scaling above: key 19 gives (0, 0, 3.5), which
			// becomes (0, 0, 1).
			buttonMoveDir.Normalize();
		}
	}
	
	
	/// <summary>
	/// Runs every frame until a manager script is assigned, then copies its player-one button codes
	/// and stops retrying.
	/// </summary>
	private void InitMoga(){
		if(!mogaFound){
			if(mogaStatus)
				mogaStatus.text = "MngFound";
			Moga_Input.RegisterMogaController();
			if(mogaManagerScript != null){
				aButtonKeyCode = mogaManagerScript.p1ButtonA;
				bButtonKeyCode = mogaManagerScript.p1ButtonB;
				xButtonKeyCode = mogaManagerScript.p1ButtonX;
				yButtonKeyCode =mogaManagerScript.p1ButtonY;
				mogaFound = true;
				if(mogaStatus)
					mogaStatus.text = "MTrue";
			}
		}
	}
	/// <summary>
	/// moveDir arrives normalized, so SimpleMove gets at most maximumPlayerVelocity, which it
	/// treats as per-second speed and combines with gravity. The turn moves a fraction of deltaTime
	/// times 2 toward the heading each frame.
	/// </summary>
	private void MovePlayer(Vector3 moveDir){
		controller.SimpleMove(moveDir * maximumPlayerVelocity);
		if (moveDir.magnitude > 0) {
			Quaternion newRot = Quaternion.LookRotation(moveDir);
			transform.rotation = Quaternion.Slerp(transform.rotation, newRot, Time.deltaTime * 2f);
		}
		animator.SetFloat("Speed", Mathf.Abs(controller.velocity.magnitude));
	}
	
	void Update () {
		InitMoga();
		float hor = Moga_Input.GetAxis("Horizontal");
		float vert = -Moga_Input.GetAxis("Vertical");
		
		// Stick (0.5, 0, 0) plus a held button (0, 0, 1) gives (0.5, 0, 1), normalized to about
		// (0.447, 0, 0.894).
		moveDir = new Vector3(hor, 0f, vert) + buttonMoveDir;
		moveDir.Normalize();
		MovePlayer(moveDir);

	}

	/// <summary>
	/// Clicks every enemy not yet slapped. Among slapped enemies whose watermelon is active, only
	/// the nearest is clicked.
	/// </summary>
	void Slap(){
		var enemies = FindObjectsOfType(typeof(EnemyEventListener))
			.Cast<EnemyEventListener>()
				.ToList();
		var watermelonHeadEnemies = new System.Collections.Generic.List<EnemyEventListener>();
		foreach(var e in enemies){
			if(!e.slapped){
					e.OnClick();
			} else if(e.waterMelon.activeSelf){
				watermelonHeadEnemies.Add(e);
			}
		}
			
		if(watermelonHeadEnemies.Count > 0){
				var nearestWatermelonHeadEnemy = watermelonHeadEnemies.OrderBy(w =>  Vector3.Distance(this.transform.position, w.transform.position)).First();
				nearestWatermelonHeadEnemy.OnClick();
		}
			
	}

	public void Caught(){
		if(this.caught || !this.enabled) return;
		animator.SetBool("Caught", true);
		// Disabling the component stops Update, so the player no longer moves from input.
		this.enabled = false;
	}

	private bool caught;
}
