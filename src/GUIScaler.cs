using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// Scales IMGUI drawing laid out for 640x480 to the current screen by swapping GUI.matrix.
/// </summary>
public class GUIScaler{
	private float originalScreenWidth =			Constants.TARGET_DEVICE_WIDTH; // The width of the screen that the GUI
	private float originalScreenHeight =		Constants.TARGET_DEVICE_HEIGHT; // And height that it was designed for.
	private Vector3 scalingVector;
	private Matrix4x4 originalMatrix;
	private Matrix4x4 scalingMatrix;
	
	/// <summary>
	/// The screen size is read once at construction, so a later resolution change is not picked up.
	/// </summary>
	public GUIScaler() {
		scalingVector.x = Screen.width/originalScreenWidth;
		scalingVector.y = Screen.height/originalScreenHeight;
		scalingVector.z = 1;
		originalMatrix = GUI.matrix;
		scalingMatrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scalingVector);
    }
    
    /// <summary>
    /// Every OnGUIStart must be followed by OnGUIEnd in the same OnGUI call.
    /// </summary>
    public void OnGUIStart() {
        GUI.matrix = scalingMatrix;
    }
    
    public void OnGUIEnd() {
        GUI.matrix = originalMatrix;
    }
}
