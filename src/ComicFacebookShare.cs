/*
 * On the first enable it takes a screenshot through the attached ScreenShot component, and each
 * later enable only shows the screenshot container.
 */
using UnityEngine;

public class ComicFacebookShare : MonoBehaviour {

    private ScreenShot screenshot;
    private bool screenshotTaken;
    public GameObject screenShotContainer;

	// Use this for initialization
	void OnEnable () {
        if (!screenshotTaken)
        {
            screenshot = GetComponent<ScreenShot>();
            screenshot.TakeScreenShot();
            screenshotTaken = true;
        } else
        {
            screenShotContainer.SetActive(true);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
