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
		GameObject go = new GameObject(name);
		if(parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		go.SetActive(active);
		return go;
	}

	public static GameObject Ui(string name, Transform parent = null, bool active = true, float width = 100, float height = 100)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		if(parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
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

	public static Button Button(string name, Transform parent, Object target, string method, object argument = null, bool active = true)
	{
		Image image = Image(name, parent, active);
		Button button = image.gameObject.AddComponent<Button>();
		if(target != null)
		{
			if(argument == null)
			{
				button.onClick.AddPersistentListener(target, method);
			}
			else
			{
				button.onClick.AddPersistentListener(target, method, argument);
			}
		}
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
	/// The inactive root holding this scene's prefab templates.
	/// </summary>
	public static Transform Prefabs()
	{
		GameObject holder = EngineHost.Roots.FirstOrDefault(r => r != null && r.name == "Prefabs" && !r.activeSelf);
		return (holder != null ? holder : Go("Prefabs", null, false)).transform;
	}

	public static GameObject SceneTransitionObject()
	{
		GameObject go = Go("SceneTransitionObject");
		SceneTransition transition = go.AddComponent<SceneTransition>();

		GameObject canvas = Ui("CoverCanvas", Prefabs());
		Image("Cover", canvas.transform).color = Color.black;
		transition.CoverPrefab = canvas;

		GameObject cube = Go("CoverCube", Prefabs());
		GameObject face = Go("Faces", cube.transform);
		face.AddComponent<MeshRenderer>();
		face.AddComponent<MaterialManager>();
		transition.CoverCubePrefab = cube;
		return go;
	}

	public static GameObject MainControllerObject(MainController.Platforms platform)
	{
		GameObject go = Go("MainController");
		go.AddComponent<MainController>().BuildPlatform = platform;
		return go;
	}

	/// <summary>
	/// Blank art: a sprite over a 1x1 texture.
	/// </summary>
	public static Sprite Blank()
	{
		Texture2D tex = new Texture2D(1, 1);
		return Sprite.Create(tex, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
	}
}
