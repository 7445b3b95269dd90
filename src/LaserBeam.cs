using UnityEngine;

/// <summary>
/// Draws a flickering beam to destTransform and turns toward it. The beam is hidden when the target
/// falls outside the angle window around the body.
/// </summary>
public class LaserBeam : MonoBehaviour
{
	public float minimumAngle = -90;
	public float maximumAngle = 90;
	private LineRenderer lineRenderer;
	public Transform sourceTransform;
	public Transform destTransform;
	public Transform bodyTransform;
	public Transform laserTargetEffect;

	public bool tiltUpDown;
	private float sumDeltaTime;
	private Vector3 _direction; //http://stackoverflow.com/questions/21270612/why-is-quaternion-lookrotation-not-working
	private Quaternion _lookRotation;

	void Start()
	{
		lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.SetPosition(0, this.sourceTransform.position);
		// Ten vertices are used: 0 is the source, 1 is the target, and 2 to 9 are jitter points.
		lineRenderer.SetVertexCount (10);
	}

	private void DeactivateBeam() {
		lineRenderer.enabled = false;
		laserTargetEffect.gameObject.SetActive (false);
	}
	
	void Update()
	{


		if (destTransform == null) {
			// Not targeting anyone
			Invoke("DeactivateBeam", 1);
			return;
		}
		// If targeting someone...
		lineRenderer.SetPosition(0, this.sourceTransform.position);
		sumDeltaTime += Time.deltaTime;
		for (int i = 2; i < 10; i++) {
			// Point i sits i·|sin(100t)| units from the source toward the target, capped at the
			// target. For example, i=5 with a sine of 0.5 gives 2.5 units.
			Vector3 jitterPoint = Vector3.MoveTowards(sourceTransform.position, destTransform.position, i * Mathf.Abs (Mathf.Sin(100 * sumDeltaTime)));
			lineRenderer.SetPosition (i, jitterPoint);
		}
		lineRenderer.SetPosition(1, this.destTransform.position);
		laserTargetEffect.transform.position = destTransform.position;
		UpdateRotation ();
	}

	private void UpdateRotation()
	{
		// This points from the target to the laser, so it is compared against the body's backward
		// direction.
		_direction = transform.position - destTransform.position;//can be normalized
		if (_direction.magnitude == 0) {
			return;
		}

		Vector3 withoutVerticalComponent = tiltUpDown ? _direction : new Vector3(_direction.x, 0, _direction.z);

		_lookRotation = Quaternion.LookRotation(withoutVerticalComponent);

		Vector3 vecToCheckAgainst = bodyTransform.forward * -1;

		// Quaternion.Angle is never negative, so with the default -90 only maximumAngle limits the
		// window.
		float angle = Quaternion.Angle(_lookRotation, Quaternion.LookRotation (vecToCheckAgainst));

		Debug.Log ("AngleOffset = " + angle);
		if (angle > maximumAngle || angle < minimumAngle) {
			lineRenderer.enabled = false;
			laserTargetEffect.gameObject.SetActive(false);
			return;
		}

		laserTargetEffect.gameObject.SetActive(true);
		lineRenderer.enabled = true;
		//http://docs.unity3d.com/ScriptReference/Quaternion.Slerp.html
		//Spherically interpolates between a and b by t. a and b are assumed to be normalized.
		//The parameter t is clamped to the range [0, 1]. When t = 0 returns a. When t = 1 
		//returns b. When t = 0.5 returns the midpoint of a and b.
		
		transform.rotation = Quaternion.Slerp(transform.rotation, _lookRotation, Time.deltaTime * 10);
	}

	/// <summary>
	/// True only while a target sits inside the angle window, as of the last check.
	/// </summary>
	public bool IsLaserOn() {
		return lineRenderer.enabled;
	}
}
