using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a scene file holds, written in code: objects with their components and fields.
/// Missing art is a blank placeholder.
/// </summary>
public static class Scene
{
	public static T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	public static GameObject Inactive(string name, Transform parent = null)
	{
		GameObject go = Add<Transform>(name, parent).gameObject;
		go.SetActive(false);
		return go;
	}

	public static Text Label(string name, Transform parent, string text = "")
	{
		var label = Add<Text>(name, parent);
		label.text = text;
		label.rectTransform.rect = new Rect(0, 0, 160, 30);
		return label;
	}

	public static Texture2D Blank(int width = 64, int height = 32) => new Texture2D(width, height) { name = "Blank" };

	public static Sprite BlankSprite() => Sprite.Create(Blank(), new Rect(0, 0, 64, 32), new Vector2(0.5f, 0.5f));

	public static ToolTip Tip(string name, Transform parent, float timeout = 5f)
	{
		var tip = Add<ToolTip>(name, parent);
		tip.toolTipTimeout = timeout;
		tip.gameObject.SetActive(false);
		return tip;
	}

	public static HelpText Help(string name, Transform parent, string text, bool showText)
	{
		var help = Add<HelpText>(name, parent);
		help.helpText = text;
		help.position = new Rect(120, 400, 400, 40);
		help.style = new GUIStyle();
		help.showText = showText;
		return help;
	}

	/// <summary>Presses and releases the left mouse button over a point of the world, a frame each.</summary>
	public static void Tap(Vector3 world)
	{
		Input.mousePosition = Camera.main.WorldToScreenPoint(world);
		Input.SetMouseButton(0, true);
		Host.Step();
		Input.SetMouseButton(0, false);
		Host.Step();
	}
}
