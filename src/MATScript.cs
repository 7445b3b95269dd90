/*
 * Measures an SDK session on wake, and again each time the application resumes from pause.
 */
using UnityEngine;

public class MATScript : MonoBehaviour
{
	void Awake()
	{
		MATSDK.MATBinding.Init("<your-advertiser-id>", "<your-api-key>");
		MATSDK.MATBinding.MeasureSession();
	}
	
	void OnApplicationPause(bool pauseStatus) {
		if (!pauseStatus) {
			MATSDK.MATBinding.MeasureSession();
		}
	}
}
