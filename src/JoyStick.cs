/*
 * Virtual joystick that moves and turns the object named Player with its CharacterController. Each
 * frame a touch on handheld devices, or the left mouse button anywhere, is cast as a ray onto
 * layerMask. While the ray hits the stick, the knob (this transform) follows it and the offset
 * from the base becomes the move vector. When input is released, the knob drifts back to the base.
 * The finger that first grabbed the stick keeps control until it lifts.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(CharacterController))]
public class JoyStick : MonoBehaviour {
	private const string joyStickName = "JoyStickBase";
	private const string joyStickStickName = "JoyStick";
	private const string playerName = "Player";
	public Transform centerPosition;

	private GameObject joyStick;
	private GameObject player;
	private CharacterController controller;
	private Animator animator;
	private int uiLayerMask;
	public LayerMask layerMask;
	private bool mouseDown;
	public int maximumPlayerVelocity = 2;
	private Vector3 forward;
	public Text popupText;
	public GameObject popupObj;
	private Quaternion _lookRotation;
	private Vector3 _direction;
	private Vector3 lastPosition;

	private bool caught;
	/// <summary>
	/// -1 means no finger owns the joystick.
	/// </summary>
	private int joyStickFingerId = -1;
	// Use this for initialization
	void Start () {
		joyStick = GameObject.Find (joyStickName);
		player = GameObject.Find (playerName);
		controller = player.gameObject.GetComponent<CharacterController>();
		animator = player.gameObject.GetComponent<Animator>();
		uiLayerMask = 1 << LayerMask.NameToLayer ("UI");

	}
	
	// Update is called once per frame
	void Update () {
		// This touch branch handles only the first touch, and the mouse branch below runs
		// afterwards on every device.
		if (SystemInfo.deviceType == DeviceType.Handheld && Input.touchCount > 0) {
			if (Input.GetTouch(0).phase == TouchPhase.Began) {
				mouseDown = true;
			}
			if (Input.GetTouch(0).phase == TouchPhase.Ended) {
				mouseDown = false;
				if(Input.GetTouch(0).fingerId == joyStickFingerId) {
					joyStickFingerId = -1;
				}
			}
			if (mouseDown) {
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch(0).position);
				MoveJoyStick(ray, Input.GetTouch(0).fingerId);
			} else {
				// The knob eases back toward the base at 2 units per second.
				transform.position = Vector3.MoveTowards(transform.position, joyStick.transform.position, Time.deltaTime * 2);
			}
				
		} 
		if (Input.GetMouseButtonDown (0)) {
			mouseDown = true;
		}
		
		if (Input.GetMouseButtonUp (0)) {
			mouseDown = false;
			forward = new Vector3(0, 0, 0);
			// Releasing the mouse, which steers as finger 0, frees the joystick as a lifted finger
			// does.
			if(joyStickFingerId == 0) {
				joyStickFingerId = -1;
			}
		}
		
		if (mouseDown) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			MoveJoyStick(ray, 0);

			if (forward.magnitude > 0) {
				UpdateRotation();
			}
		} else {
			transform.position = Vector3.MoveTowards(transform.position, joyStick.transform.position, Time.deltaTime * 2);
		}
		
		// Speed drives the player's movement animation.
		animator.SetFloat("Speed", Mathf.Abs(controller.velocity.magnitude));
	}

	/// <summary>
	/// Logs an angle and returns startVector unchanged, so the caller places the knob on the base.
	/// </summary>
	Vector3 SetVectorFromAngle(Vector3 fromVector, Vector3 toVector, float distFromObj, Vector3 startVector) {	
		
		float angle = Vector3.Angle (transform.localPosition, toVector);
		Debug.Log ("ANGLE=" + angle);
		
		return startVector;
	}
	private void MoveJoyStick(Ray ray, int fingerId) {
		RaycastHit hit = new RaycastHit();
		bool moving = Physics.Raycast (ray, out hit, Mathf.Infinity, layerMask);
		if (moving) {

			// The owning finger keeps steering even after its ray leaves the knob and base, as
			// long as the ray still hits the layer.
			if (hit.transform.name == joyStickName || hit.transform.name == joyStickStickName
			    || (joyStickFingerId == fingerId && joyStickFingerId != -1)) {
				// The knob keeps its own height and follows the hit point's x and z at up to 20
				// units per second.
				Vector3 vec = new Vector3 (hit.point.x, transform.position.y, hit.point.z); 
				transform.position = Vector3.MoveTowards(transform.position, vec, Time.deltaTime * 20);
				
				Debug.DrawLine(transform.position, joyStick.transform.position, Color.blue, 1);
				forward = transform.TransformDirection(vec - joyStick.transform.position);
				// The vector is clamped to maximumPlayerVelocity; with the default 2, an offset of
				// (3,0,4) (length 5) becomes (1.2,0,1.6).
				if (forward.magnitude > maximumPlayerVelocity) {
					forward.Normalize();
					forward *= maximumPlayerVelocity;
					// Recenter joystick
					transform.position = SetVectorFromAngle(transform.position, transform.position, 2, joyStick.transform.position);
				}
				forward.z *= (-1);

				joyStickFingerId = fingerId;
			}
			if (hit.transform != null) {
				Debug.Log("Hit " + hit.transform.name + " moving = " + moving);
			}
		}
		else if (Input.touchCount > 0 && joyStickFingerId == fingerId && joyStickFingerId != -1) {

			Vector2 touchPosition = Input.GetTouch(0).position;
			Vector3 vec = new Vector3 (touchPosition.x, transform.position.y, touchPosition.y); 
			forward = transform.TransformDirection(vec - joyStick.transform.position);
			
			forward.Normalize();
			forward.z *= (-1);
		}
		
		// forward persists between calls, so the player keeps its last direction until a mouse
		// release zeroes it.
		controller.SimpleMove(forward * 2);
	}
	

	private void UpdateRotation()
	{
		// The player turns toward its movement since the last call; lastPosition starts at the
		// origin, so the first turn faces away from it.
		_direction = player.transform.position - lastPosition;//can be normalized
		if (_direction.magnitude == 0) {
			return;
		}
		_lookRotation = Quaternion.LookRotation(_direction);

		//http://docs.unity3d.com/ScriptReference/Quaternion.Slerp.html
		//Spherically interpolates between a and b by t. a and b are assumed to be normalized.
		//The parameter t is clamped to the range [0, 1]. When t = 0 returns a. When t = 1 
		//returns b. When t = 0.5 returns the midpoint of a and b.
		
		player.transform.rotation = Quaternion.Slerp(player.transform.rotation, _lookRotation, Time.deltaTime * 2);

		lastPosition = player.transform.position;
	}
	
	public void Caught() {
		if (!caught) {		
			animator.SetBool ("Caught", true);
			joyStick.SetActive(false);
			// Disabling this component stops Update, so the player takes no more input.
			enabled = false;
		}
	}
}
