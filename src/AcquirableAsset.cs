/*
 * Unity component base that carries a callback for a shown ad's result.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AcquirableAsset : MonoBehaviour {

	public delegate void Action<ShowResult>(ShowResult obj);
	public System.Action<UnityEngine.Advertisements.ShowResult> actionCallback;
}
