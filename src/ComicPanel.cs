/*
 * One comic page. It fills its first Image and Text with a sprite and a caption. On its first
 * enable it copies the screenshot template under the share panel and then, at the end of that
 * frame, captures the screen into the copy's sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ComicPanel : MonoBehaviour {


    // Use this for initialization

    public Image screenshot;
    public GameObject sharePanel;

    Image comicImage;
    Text comicText;
    private bool screenShotTaken;

    void Start () {
        PopulateVariables();
    }

    private void PopulateVariables()
    {
        // The search includes inactive children and the panel's own components, and it takes the
        // first Image and Text it finds.
        comicImage = GetComponentsInChildren<Image>(true)[0];
        comicText = GetComponentsInChildren<Text>(true)[0];
    }

    void OnEnable()
    {
        if (screenShotTaken) return;

        // The field now points at the clone. Because the flag makes later enables return early,
        // the clone is made only once.
        screenshot = (Image)Instantiate(screenshot);
        screenshot.gameObject.transform.SetParent(sharePanel.transform);
        screenshot.transform.localScale = new Vector3(1, 1, 1);
        screenshot.transform.localPosition = new Vector3(1, 1, 1);

        screenshot.gameObject.SetActive(true);
        StartCoroutine(TakeShot());
     
    }

    IEnumerator TakeShot() {
        // The flag is set before the yield, so an enable that happens during the wait does not
        // start a second capture.
        screenShotTaken = true;
        // Waiting for the end of the frame lets ReadPixels read the fully rendered frame.
        yield return new WaitForEndOfFrame();

        Texture2D snap = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        snap.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        snap.Apply();

        Sprite screenShotSprite = Sprite.Create(snap, new Rect(0, 0, snap.width, snap.height), new Vector2(.5f, .5f));
        screenshot.sprite = screenShotSprite;

    }
    
    public void PopulateComicPanel(Sprite comicSprite, string text) {
        // The lookup runs again because this may be called on a panel whose Start has not run yet.
        PopulateVariables(); //for dynamic component instnatiation
        comicImage.sprite = comicSprite;
        comicText.text = text;
    }

    // Update is called once per frame
    void Update () {
	
	}
}
