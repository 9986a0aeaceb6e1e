using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers the scene builders share: they create what a stored scene holds (objects, components,
/// buttons and tween end events wired by method name, prefab templates).
/// </summary>
public static class Build
{
	public static GameObject Go(string name, Transform parent = null, bool active = true)
	{
		return Place(new GameObject(name), parent, active);
	}

	public static GameObject Ui(string name, Transform parent = null, bool active = true, float width = 100, float height = 100)
	{
		GameObject go = Place(new GameObject(name, typeof(RectTransform)), parent, active);
		((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
		return go;
	}

	static GameObject Place(GameObject go, Transform parent, bool active)
	{
		if(parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		go.SetActive(active);
		return go;
	}

	public static Text Text(string name, Transform parent, string text = "")
	{
		Text t = Ui(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Image(string name, Transform parent, bool active = true)
	{
		return Ui(name, parent, active).AddComponent<Image>();
	}

	public static Button Button(string name, Transform parent, Object target, string method, bool active = true)
	{
		Button button = Image(name, parent, active).gameObject.AddComponent<Button>();
		button.onClick.AddPersistentListener(target, method);
		return button;
	}

	public static EasyTween Tween(GameObject go, Object target = null, string openEnd = null, string closeEnd = null)
	{
		EasyTween tween = go.AddComponent<EasyTween>();
		if(openEnd != null)
		{
			tween.OpenEnd.AddPersistentListener(target, openEnd);
		}
		if(closeEnd != null)
		{
			tween.CloseEnd.AddPersistentListener(target, closeEnd);
		}
		return tween;
	}

	/// <summary>
	/// A popup as the scenes hold them: a hidden object with a tween and a hidden child "Box" with its
	/// own; returns the Box. The popup's tween ends are wired as Tween wires them.
	/// </summary>
	public static Transform Popup(string name, Transform parent, Object target = null, string openEnd = null, string closeEnd = null)
	{
		GameObject popup = Ui(name, parent, false);
		Tween(popup, target, openEnd, closeEnd);
		return Tween(Ui("Box", popup.transform, false)).transform;
	}

	/// <summary>
	/// The inactive root holding this scene's prefab templates.
	/// </summary>
	public static Transform Prefabs()
	{
		GameObject holder = EngineHost.Roots.FirstOrDefault(r => r != null && r.name == "Prefabs" && !r.activeSelf);
		return (holder != null ? holder : Go("Prefabs", null, false)).transform;
	}

	public static SceneTransition SceneTransitionObject()
	{
		SceneTransition transition = Go("SceneTransitionObject").AddComponent<SceneTransition>();

		GameObject canvas = Ui("CoverCanvas", Prefabs());
		Image("Cover", canvas.transform).color = Color.black;
		transition.CoverPrefab = canvas;

		GameObject cube = Go("CoverCube", Prefabs());
		GameObject face = Go("Faces", cube.transform);
		face.AddComponent<MeshRenderer>();
		face.AddComponent<MaterialManager>();
		transition.CoverCubePrefab = cube;
		return transition;
	}

	public static void MainControllerObject(MainController.Platforms platform)
	{
		Go("MainController").AddComponent<MainController>().BuildPlatform = platform;
	}
}
