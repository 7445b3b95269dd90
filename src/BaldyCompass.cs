/*
 * Points a radar arrow image at a neutral-tagged object. Each Update filters the given radar items
 * to that tag, takes the last one, and rotates the arrow about Z by the angle, on the X-Z plane,
 * of the direction from the player to it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;

public class BaldyCompass : IPlottable
{
	private GameObject player;

	private Image radarArrow;

	public BaldyCompass (Image radarArrow, GameObject player)
	{
		this.radarArrow = radarArrow;
		this.player = player;
	}
	
	public void Clear ()
	{
	}

	public void Update (List<GameObject> radarItems)
	{
		radarItems = radarItems.Where (x => x.tag == Constants.TAG_NEUTRAL).ToList ();
		if (radarItems.Count > 0) {
			GameObject targetBaldy = radarItems [radarItems.Count - 1];
			if (targetBaldy != null) {
				Vector3 targetPosition = targetBaldy.transform.position;
				Vector3 myPosition = this.player.transform.position;
				Vector3 direction = targetPosition - myPosition;
				float angle = 0;
				// Radians to degrees; e.g. a target straight along +X gives atan2(0, d) = 0, so
				// the arrow sits at zero degrees.
				angle = Mathf.Atan2 (direction.z, direction.x) * 180f / 3.14f;						
				radarArrow.rectTransform.eulerAngles = new UnityEngine.Vector3 (0, 0, angle);
			} else {
				Debug.LogWarning ("RadarItem was null");
			}
		}
	}
}
