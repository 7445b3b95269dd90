// Stand-in for the Moga controller SDK (Moga_Input, Moga_ControllerManager): there is no device;
// the axes are what a run sets.
using System.Collections.Generic;
using UnityEngine;

public static class Moga_Input
{
	public static bool UpdateEnable;
	/// <summary>Axis values by name, as a run sets them.</summary>
	public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
	public static void RegisterMogaController() { }
	public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
}

public class Moga_ControllerManager : MonoBehaviour
{
	public KeyCode p1ButtonA = KeyCode.JoystickButton0, p1ButtonB = KeyCode.JoystickButton1, p1ButtonX = KeyCode.JoystickButton2, p1ButtonY = KeyCode.JoystickButton3;
	public bool initialised;
	public void Init() => initialised = true;
}
