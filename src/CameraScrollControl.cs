/*
 * Makes the camera follow a reference point while clamping its X and Z between limits found by
 * raycasting from the player to barrier colliders. The limits are measured once, on the first
 * Update; then each frame the camera is detached from its parent and moved to the clamped
 * position.
 */
using UnityEngine;

public class CameraScrollControl : MonoBehaviour {

	public GameObject player;

	public Transform cameraReferencePosition;

	public float clampDistanceX = 5f;

	public float clampDistanceY = 2.5f;

	const string barrierTag = "Barrier";

	float minX;
	float maxX;
	float minY;
	float maxY;

	bool init = false;



	void Start() {

	}

	void initialise () {

		Ray[] rays = RaysAroundPlayer ();

		for (int i = 0; i < rays.Length; i++) {
			Ray ray = rays[i];
			RaycastHit hit = new RaycastHit ();
			int layerMask = 1 << LayerMask.NameToLayer (barrierTag);
			Physics.Raycast (ray, out hit, System.Single.PositiveInfinity, layerMask); 
			if (hit.transform != null && hit.transform.tag == barrierTag) {

				// The ray index picks the limit: right sets maxX, left minX, forward maxY,
				// backward minY, each pulled inward by the clamp distance, e.g. barrier at x=20
				// with 5 gives maxX 15. A ray with no hit leaves its limit at zero.
				if (i == 1) {
					minX = hit.transform.position.x + clampDistanceX;
					Debug.Log ("MinX is " + minX);
				} else if (i == 0) {

					maxX = hit.transform.position.x - clampDistanceX;
					Debug.Log ("MaxX is " + maxX);
				} else if (i == 3) {
					minY = hit.transform.position.z + clampDistanceY;
					Debug.Log ("MinY is " + minY);
				} else if (i == 2) {
					maxY = hit.transform.position.z - clampDistanceY;
					Debug.Log ("MaxY is " + maxY);
				}
			}
		}

		init = true;
	}

	Ray[] RaysAroundPlayer () {

		Ray [] rays = new Ray[4];

		rays [0] = new Ray (player.transform.position, Vector3.right);
		rays [1] = new Ray (player.transform.position, Vector3.right * -1f);
		rays [2] = new Ray (player.transform.position, Vector3.forward);
		rays [3] = new Ray (player.transform.position, Vector3.forward * -1f);

		return rays;
	}

	// Update is called once per frame
	void Update () {

		if (!init) {
			initialise();
		}

		this.transform.parent = null;

		// Y follows the reference unchanged; the Y limits clamp world Z.
		this.transform.position = new Vector3 (
			Mathf.Clamp (cameraReferencePosition.position.x, minX, maxX), 
			cameraReferencePosition.position.y, 
			Mathf.Clamp (cameraReferencePosition.position.z, minY, maxY)); 
	}
}
