using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows one slide at a time, each for its duration, and starts over after the last.
/// </summary>
public class SlideShow : MonoBehaviour {
	public List<Slide> slides = new List<Slide>();

	private int index;
	private float shownTime;

	void Update() {
		// Slides are added at run time, so the list can still be empty.
		if (slides.Count == 0) {
			return;
		}
		shownTime += Time.deltaTime;
		if (shownTime >= slides[index].duration) {
			Show((index + 1) % slides.Count);
		}
	}

	public void ResetIndex() {
		Show(0);
	}

	private void Show(int slideIndex) {
		index = slideIndex;
		shownTime = 0f;
		for (int i = 0; i < slides.Count; i++) {
			slides[i].slideGameObject.SetActive(i == index);
		}
	}
}
