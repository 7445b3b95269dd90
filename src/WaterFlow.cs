/*
 * Scrolls the renderer's main texture offset over time at m_SpeedU and m_SpeedV units per second
 * to animate flowing water.
 */
using UnityEngine;

public class WaterFlow : MonoBehaviour
{
	public float m_SpeedU = 0.1f;
	public float m_SpeedV = -0.1f;
	
	// Update is called once per frame
	void Update ()
	{
		float offsetU = Time.time * m_SpeedU;
		float offsetV = Time.time * m_SpeedV;
		if (renderer)
				renderer.material.mainTextureOffset = new Vector2 (offsetU, offsetV);
	}
}
