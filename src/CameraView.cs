/*
 * Tests whether a bounding box lies at least partly inside a camera's view frustum.
 */
using UnityEngine;

public class CameraView {

	public CameraView ()
	{
	}

	public static bool IsInCameraView(Camera camera, Bounds bounds)
	{
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes (camera);
		return GeometryUtility.TestPlanesAABB (planes, bounds);
	}
}
