using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ComicViewer : MonoBehaviour {
    public List<ComicPanel> comicPanels;
    int currentIndex = 0;
    public GameObject sharePanel;

    public AnalyticsProxy analyticsProxy;

    void OnEnable()
    {
        currentIndex = 0;
        // A panel or the share panel left open when the viewer closed is hidden, so it reopens on
        // panel 0 alone.
        foreach (ComicPanel comicPanel in comicPanels) {
            comicPanel.gameObject.SetActive(false);
        }
        sharePanel.SetActive(false);
        if (comicPanels.Count > 0) {
            comicPanels[0].gameObject.SetActive(true);
        }

        if (analyticsProxy != null) {
            analyticsProxy.SaveSingleEvent("ComicViewerOpened");
        }

    }

    public void Next()
    {
        // Next assumes currentIndex is still in range; after the last panel the share panel opens
        // instead.
        comicPanels[currentIndex].gameObject.SetActive(false);
        currentIndex ++;
        if (currentIndex < comicPanels.Count) {
            comicPanels[currentIndex].gameObject.SetActive(true);
        } else
        {
            sharePanel.SetActive(true);
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
