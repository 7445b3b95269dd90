/*
 * Builds slide-show slides and matching comic panels from images in a remote texture cache. On
 * enable it runs only while the slide show is empty, so enabling again adds nothing. Each slide
 * clones the template slide and the comic panel, crops its rectangle from the cached image into a
 * new sprite, and shares that sprite and text with its panel. Afterwards the template is hidden,
 * the new slides are placed at the front of the slide show, its index is reset and the comic
 * viewer is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ImageSliderShowCreator : MonoBehaviour {

    public Texture2D sourceImage;
    public SlideShow slideShow;
    public List<Slide> slides = new List<Slide>();
    public Slide templateSlide;
    public ComicPanel templateComicPanel;
    public ComicViewer comicPanelParent;

    public List<SlideCoordinates> slideCoordinates;

    public string url;
    public RemoteTextureCache cache;

    void OnEnable() {
        if (slideShow.slides.Count == 0) {
            PopulateSlides();
        }
    }

    IEnumerator FetchSourceImage() {
        sourceImage = new Texture2D(2048, 512);
        WWW www = new WWW(url);
        yield return www;
        www.LoadImageIntoTexture(sourceImage);
    }

    void PopulateSlides() {
        foreach (var slide in slides) {
            Debug.Log("Processing Slide");

            var slideGo = (GameObject)Instantiate(templateSlide.slideGameObject.gameObject);
            var comicPanelGo = (ComicPanel)Instantiate(templateComicPanel);

            slide.slideGameObject = slideGo;

            var slideCoords = slide.slideCoordinates;
            slideGo.name = string.IsNullOrEmpty(slideCoords.slideName) ? slideGo.name : slideCoords.slideName;

            Text slideText = slideGo.GetComponentInChildren<Text>();
            // An empty slide text keeps the template's text, which the comic panel then receives
            // as well.
            if (!string.IsNullOrEmpty(slide.slideText)) {
                slideText.text = slide.slideText;
                slideText.alignment = TextAnchor.MiddleLeft;
            }
            

            Image slideImage = slideGo.GetComponentInChildren<Image>();
            var newImageTexture2d = new Texture2D(slideCoords.width, slideCoords.height, TextureFormat.RGB24, false);
            var originalImage = cache.Get(slide.imageUrl);

            // The cropped rectangle must lie inside the cached texture, and Unity requires that
            // texture to be readable for GetPixels.
            var newImageColors = originalImage.GetPixels (slideCoords.x, slideCoords.y, slideCoords.width, slideCoords.height);
            newImageTexture2d.SetPixels (0, 0, slideCoords.width, slideCoords.height, newImageColors);
            // Apply uploads the copied pixels before the sprite is built from them.
            newImageTexture2d.Apply ();

            // The sprite covers the whole cropped texture, with its pivot at the centre.
            var newSprite = Sprite.Create (newImageTexture2d, new Rect (0, 0, newImageTexture2d.width, newImageTexture2d.height), new Vector2 (0.5f, 0.5f));
            slideImage.sprite = newSprite;
            slideGo.transform.SetParent(templateSlide.slideGameObject.transform.parent);

            // Each new slide is moved before earlier ones, so the last processed slide becomes the
            // first child.
            slideGo.transform.SetAsFirstSibling();
            slideGo.transform.position = templateSlide.slideGameObject.transform.position;

            slideGo.transform.localScale = new Vector3(1, 1, 1);

            comicPanelGo.PopulateComicPanel(newSprite, slideText.text);
            comicPanelGo.gameObject.transform.SetParent(comicPanelParent.gameObject.transform);
            comicPanelGo.transform.localScale = new Vector3(1f, 1f, 1f);
            comicPanelGo.transform.localPosition = new Vector3(0f, 0f, 0f);

            comicPanelParent.comicPanels.Add(comicPanelGo);

            slide.slideGameObject = slideGo;
            // New slides start hidden, and the slide show decides which one to show.
            slideGo.SetActive(false);
        }
        templateSlide.slideGameObject.SetActive(false);
        // Inserted at index 0, so the created slides come before any existing entries.
        slideShow.slides.InsertRange(0, slides);
        slideShow.ResetIndex();
        comicPanelParent.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update() {

    }
}
