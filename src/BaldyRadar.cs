/*
 * Plots radar blips for a list of game objects by placing one cloned image per object inside a
 * radar image. Each Update rescales every object's offset from the player on the world X/Z plane
 * into radar pixels. It keeps the image for each tracked object in a dictionary, so blips are
 * reused across frames. Clear destroys every image it has made.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using AssemblyCSharp;

public class BaldyRadar : IPlottable {

	/// <summary>
	/// Parent image; blips are positioned in its local space, with its pivot standing for the
	/// player.
	/// </summary>
	private Image radar;
	/// <summary>
	/// Template cloned once for each newly seen object.
	/// </summary>
	private Image plotImage;
    private Dictionary<GameObject, Image> plottedItems = new Dictionary<GameObject, Image>();
	private Vector2 radarCenter;
	/// <summary>
	/// World distance from the player that maps to the radar's half width.
	/// </summary>
	private float terrainRadius;
	private GameObject player;

	public BaldyRadar(
		Image radar, 
		Image plotImage, 
		float terrainRadius,
		GameObject player) 
	{
		this.radar = radar;
		this.plotImage = plotImage;
		this.terrainRadius = terrainRadius;
		this.player = player;

		radarCenter = new Vector2 (radar.transform.position.x - radar.flexibleWidth/2, 
			radar.transform.position.y - radar.flexibleHeight/2);
	}

	public void Clear() {
		foreach (var plotted in plottedItems) {
            if (plotted.Value != null) {
                UnityEngine.Object.Destroy(plotted.Value);
            }
		}
	}
	
	public void Update (List<GameObject> radarItems) {
		var radarRect = radar.GetComponent<RectTransform> ().rect;

        // Pixels per world unit. Example: a 200 px wide radar with terrainRadius 26 gives 100/26 ≈
        // 3.85, so an enemy 13 units east of the player lands 50 px right of centre.
        var scale = (radarRect.width / 2f) / terrainRadius;

		var plottedItemsList = plottedItems.ToList ();
		// Keys that Unity has destroyed compare equal to null; their blip images are destroyed
		// here.
		foreach (var plotted in plottedItemsList) {
			if (plotted.Key == null) {
				UnityEngine.Object.Destroy(plotted.Value);
			}
		}
		plottedItemsList.RemoveAll (go => go.Key == null);
		// This mutates the caller's list; GUIManager passes a list it rebuilds every frame.
		radarItems.RemoveAll (ri => ri == null);

		foreach (var obj in radarItems) {
			// The offset uses world axes and is not rotated by the player's facing; world Z
			// becomes radar Y.
			var enemyRelativePosition = obj.transform.position - player.transform.position;
            var newX = scale * (enemyRelativePosition.x);
            var newZ = scale * (enemyRelativePosition.z);

            Image plottedItem = null;

            // An object tagged as empty that already has a blip gets its image destroyed and is
            // not repositioned.
            if (obj.tag == Constants.TAG_EMPTY && plottedItems.ContainsKey(obj)) {
                
                plottedItem = plottedItems[obj];
                UnityEngine.Object.Destroy(plottedItem);

            } else {

                if (plottedItems.ContainsKey(obj)) {
                    plottedItem = plottedItems[obj];
                } else {
                    // First sighting: clone the template and remember it so later frames move the
                    // same image.
                    plottedItem = (Image)UnityEngine.Object.Instantiate(plotImage);
                    plottedItems[obj] = plottedItem;
                }

                // Tags outside these three keep the template's colour.
                if (obj.tag == Constants.TAG_HOSTILE) {
                    plottedItem.color = Color.red;
                } else if (obj.tag == Constants.TAG_NEUTRAL) {
                    plottedItem.color = Color.white;
                }
                else if (obj.tag == Constants.TAG_POWER_UP) {
                    plottedItem.color = Color.yellow;
                }

                // Passing false keeps local values, so the localPosition set next is measured from
                // the radar's pivot.
                plottedItem.transform.SetParent(radar.rectTransform, false);
                plottedItem.rectTransform.localPosition = new Vector3(newX, newZ, 0);
            }
        }
    }

}
