/*
 * Power-up that notifies the game event listener when picked up and when it wears off, toggling
 * the Powerup flag on the particle animator if one is set.
 */
using UnityEngine;

public class Watermelon : PowerUp, Spawnable<Watermelon> {

	Watermelon Spawnable<Watermelon>.CloneAt(Vector3 position, Quaternion rotation) {
		return Instantiate(this, position, rotation) as Watermelon;
	}

	protected override void OnAcquire() {
		gameEventListener.OnWatermelon();

		if(particleAnimator != null)
			particleAnimator.SetBool("Powerup", true);
	}
	
	protected override void OnPowerDown () {
		gameEventListener.OnWatermelonRevert();
		base.OnPowerDown ();
		if(particleAnimator != null)
			particleAnimator.SetBool("Powerup", false);
	}
}
