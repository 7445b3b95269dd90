/*
 * Power-up that, on pickup, switches the GUI to its sentinel display, plays the car's transform
 * animation and halts its navigation, then reverses these when it powers down.
 */
using UnityEngine;

public class TransformerPowerUp : PowerUp, Spawnable<TransformerPowerUp> {
	public Animator carAnimator;
	public LaserBeam laserBeam;
	public NavMeshAgent carNavMeshAgent;

	TransformerPowerUp Spawnable<TransformerPowerUp>.CloneAt(Vector3 position, Quaternion rotation) {
		return Instantiate(this, position, rotation) as TransformerPowerUp;
	}
	
	void Awake() {
	}
	
	protected override void OnAcquire () {
		guiManager.OnSentinel();
		if(carAnimator != null)
			carAnimator.SetBool("Transform", true);
		if(carNavMeshAgent != null)
			carNavMeshAgent.Stop();
	}
	
	protected override void OnPowerDown () {
		if(carAnimator != null)
		{
			carAnimator.SetBool("Transform", false);
			// The laser target is cleared and the beam disabled only inside this animator branch.
			laserBeam.destTransform = null;
			laserBeam.enabled = false;
		}
		if(carNavMeshAgent != null)
			carNavMeshAgent.Resume();
		base.OnPowerDown ();
	}
}
