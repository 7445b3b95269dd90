using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SpriteRenderer))]
public class ImageSequenceAnimator : MonoBehaviour {

	public List<Sprite> imageSequence;

	public float currentIndex = 0;

	public bool autoCyclicAnimation = true;

	private SpriteRenderer spriteRenderer = null;

	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Advances the frame once per fixed time step
	void FixedUpdate () {
		if (autoCyclicAnimation) {
			// Wraps to 0 after the last frame, so each frame is shown for one step.
			currentIndex = currentIndex < imageSequence.Count - 1 ? currentIndex + 1: 0;
		}
	}

	void Update () {
		var index = (int)currentIndex;
		// Out-of-range indices leave the current sprite unchanged.
		if (index >= 0 && index < imageSequence.Count) {
			spriteRenderer.sprite = imageSequence [index];
		}
	}
}
