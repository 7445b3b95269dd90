/*
 * Opens the configured URL when GoToURL is called, first logging the URL as an analytics event
 * when a proxy is assigned. Setting Disable blocks both the event and the link.
 */
using UnityEngine;

public class ClickableLink : MonoBehaviour
{
    public bool Disable
    {
        get { return disable; }
        set { disable = value; }
    }

    public AnalyticsProxy analytics;
    public string url;
    private bool disable;

    public void GoToURL()
    {
        if (!disable)
        {
            if (analytics != null)
            {
                analytics.SaveSingleEvent(url);
            }

            Application.OpenURL(url);
        }
    }
}
