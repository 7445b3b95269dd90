/*
 * Places a UI arrow near a world target and gives that target to a BaldyCompass each frame. Start
 * needs arrowStartReference set; Update does nothing until ArrowTarget is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Image))]
public class FloatingArrow : MonoBehaviour {
    private Transform arrowTarget;
    public Transform arrowStartReference;
    private Vector3 xBorderMax;
    private Vector3 yBorderMax;
    private Vector3 xBorderMin;
    private Vector3 yBorderMin;
    private float distanceOffset = 1f;

	private IPlottable compass;
    public Transform ArrowTarget
    {
        get { return arrowTarget; }
        set { arrowTarget = value; }
    }

    private Image arrowImage;

    // Use this for initialization
    void Start() {
        arrowImage = GetComponent<Image>();

		compass = new BaldyCompass(arrowImage,arrowStartReference.gameObject);

    }

    // Update is called once per frame
    void Update() {
		if(arrowTarget!=null){
			AdjustArrow();

			List<GameObject> targets = new List<GameObject>();
			targets.Add (arrowTarget.gameObject);
			compass.Update(targets);
		}
        
    }

    void AdjustArrow(){
		
		yBorderMax = Camera.main.ScreenToWorldPoint(new Vector3(0, Display.main.systemHeight, 0));
		yBorderMin = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
		
		xBorderMax = Camera.main.ScreenToWorldPoint(new Vector3(Display.main.systemWidth, 0, 0));
		// Equal to yBorderMin, the world point under the bottom-left screen corner, so the x
		// clamp's lower bound comes from there.
		xBorderMin = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
		
		float clampedZ = Mathf.Clamp(arrowTarget.position.z, yBorderMin.z, yBorderMax.z);
		float clampedX = Mathf.Clamp(arrowTarget.position.x, yBorderMin.x, xBorderMax.x);
		Vector3 delta = arrowTarget.position - arrowStartReference.position;
		delta.Normalize ();
		// Swings between 0.8 and 1.2 about 1.6 times a second, so the arrow bobs along its line.
		distanceOffset = 1f + 0.2f * Mathf.Sin (10f * Time.time);
		// Steps back toward the start reference, e.g. an in-border target at (5,0,0) with start at
		// the origin and offset 1 gives (4,0,0).
		Vector3 finalArrowTargetPos = new Vector3(clampedX,0f,clampedZ)-delta*distanceOffset;
        transform.position = Camera.main.WorldToScreenPoint(finalArrowTargetPos);
    }
    


}
