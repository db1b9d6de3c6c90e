// The tests' one shared helper: a fresh scene for each test, the engine's part that a scene file would hold
// (objects with their inspector fields set before Awake), and calls that stand for a tap on a button or an
// animation clip's event.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Scene
{
	private const BindingFlags c_flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	static Scene()
	{
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "scene-tests-" + Environment.ProcessId + ".prefs");
		// One fixed step a frame, so a key pressed for one frame is seen by FixedUpdate too.
		UnityHost.FrameTime = 0.02f;
	}

	// An empty scene, no saved data, nothing sent to the services yet.
	public static void Reset()
	{
		UnityHost.Reset();
		PlayerPrefs.DeleteAll();
		Constants.ForcedMission = eMission.none;
		// What the scripts keep in statics outlives the scene, as it would the engine's.
		OTCore.IsCheating = false;
		Set(typeof(OTCore), "m_isAppQuitting", false);
		Set(typeof(OTIAP), "m_isInited", false);
		Get<System.Collections.Generic.List<IAPConfig>>(typeof(OTIAP), "m_arIAPConfigs").Clear();
		OTIAP.OnAnyPurchase = null;
		OTIAP.OnAnyReset = null;
		UnityEngine.Advertisements.Advertisement.NextResult = UnityEngine.Advertisements.ShowResult.Finished;
		// The settings document is fetched from this machine only (nothing listens there unless a test serves it).
		Constants.settingsURLFormat = "http://127.0.0.1:9/settings{0}.xml";
	}

	// An object under parent (or at the root) with the given components, awake at once unless an inactive parent holds it.
	public static GameObject Make(string name, Transform parent = null, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
	}

	// A root that stays inactive until Wake: its scripts' Awake waits, so inspector fields can be set first.
	public static GameObject Asleep(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
	}

	public static GameObject Wake(GameObject go)
	{
		go.SetActive(true);
		return go;
	}

	// A button as the menus' prefabs hold it: OTSpriteButton with its "idle" and "hover" sprites.
	public static OTSpriteButton Button(string name, Transform parent)
	{
		GameObject go = Make(name, parent);
		go.SetActive(false);
		Make("idle", go.transform, typeof(SpriteRenderer));
		Make("hover", go.transform, typeof(SpriteRenderer));
		OTSpriteButton button = go.AddComponent<OTSpriteButton>();
		go.SetActive(true);
		return button;
	}

	// A text as the prefabs hold it: a TextMesh with OTText.
	public static OTText Text(string name, Transform parent)
	{
		return Make(name, parent, typeof(TextMesh), typeof(OTText)).GetComponent<OTText>();
	}

	// The scene's cameras: OTCameras with an orthographic GUI camera and game camera (with its spiral).
	public static OTCameras Cameras()
	{
		GameObject root = Asleep("Cameras", typeof(OTCameras));
		OTCameras cameras = root.GetComponent<OTCameras>();
		cameras.m_guiCamera = OrthographicCamera(OTCameras.c_guiCameraName, root.transform, typeof(OTGUICamera)).GetComponent<OTGUICamera>();
		GameObject game = OrthographicCamera(OTCameras.c_gameCameraName, root.transform, null);
		OTGameCamera gameCamera = game.AddComponent<OTGameCamera>();
		gameCamera.m_spiral = Make("Spiral", game.transform).transform;
		Make("Spin", gameCamera.m_spiral, typeof(SpriteRenderer), typeof(OTSpriteFade));
		cameras.m_gameCamera = gameCamera;
		Wake(root);
		return cameras;
	}

	private static GameObject OrthographicCamera(string name, Transform parent, Type script)
	{
		GameObject go = Make(name, parent, typeof(Camera));
		go.GetComponent<Camera>().isOrthoGraphic = true;
		go.GetComponent<Camera>().orthographicSize = 1.28f;
		if (script != null)
			go.AddComponent(script);
		return go;
	}

	// The scene's "Game" object, as the example starts it: it brings up OTCore and its services.
	public static Game Game()
	{
		return Make("Game", null, typeof(Game)).GetComponent<Game>();
	}

	// The main menu as the scene holds it: a title aligned to the top of the GUI camera, and the six buttons.
	public static MenuGUIManager Menu()
	{
		GameObject menu = Make("Menu");
		Make("Title", menu.transform, typeof(OTGUIScreenAlign)).GetComponent<OTGUIScreenAlign>().m_verticalAlign = OTGUIScreenAlign.eVerticalAlign.top;
		Transform buttons = Make("Buttons", menu.transform, typeof(OTGUIScreenAlign)).transform;
		foreach (string name in new[] { "mission", "survival", "leaderboards", "achievements", "shop", "settings" })
			Button(name, buttons);
		return menu.AddComponent<MenuGUIManager>();
	}

	// The message popup: a pivot with back and link buttons, title and body.
	public static MessageGUIManager Messages()
	{
		GameObject root = Make("Message");
		Transform pivot = Make("Pivot", root.transform, typeof(OTGUIScreenAlign)).transform;
		Button("BackButton", pivot);
		Button("LinkButton", pivot);
		Text("Title", pivot);
		Text("Body", pivot);
		return root.AddComponent<MessageGUIManager>();
	}

	// The shop: a pivot with its store buttons (its Start registers the products and connects the store).
	public static ShopGUIManager Shop()
	{
		GameObject root = Make("Shop", null, typeof(ShopGUIManager));
		Transform pivot = Make("Pivot", root.transform, typeof(OTGUIScreenAlign)).transform;
		foreach (string name in new[] { "NoAdsButton", "CthulhuButton", "RestoreButton", "BackButton" })
			Button(name, pivot);
		return root.GetComponent<ShopGUIManager>();
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			UnityHost.Step();
	}

	// A tap on a button: the click it hands on (there is no physics scene for the touch's ray to hit).
	public static void Click(Component button)
	{
		Delegate onClick = Get<Delegate>(button.GetComponent<OTSpriteButton>(), "m_onClick");
		Assert.NotNull(onClick);
		onClick.DynamicInvoke();
	}

	// A method that an animation clip or the engine calls by name.
	public static object Call(object target, string method, params object[] args)
	{
		Type type = target as Type ?? target.GetType();
		for (; type != null; type = type.BaseType)
		{
			foreach (MethodInfo m in type.GetMethods(c_flags | BindingFlags.DeclaredOnly))
				if (m.Name == method && m.GetParameters().Length == args.Length)
					return m.Invoke(target is Type ? null : target, args);
		}
		throw new MissingMethodException(target.ToString(), method);
	}

	public static T Get<T>(object target, string field)
	{
		return (T)Field(target, field).GetValue(target is Type ? null : target);
	}

	public static void Set(object target, string field, object value)
	{
		Field(target, field).SetValue(target is Type ? null : target, value);
	}

	private static FieldInfo Field(object target, string field)
	{
		for (Type type = target as Type ?? target.GetType(); type != null; type = type.BaseType)
		{
			FieldInfo info = type.GetField(field, c_flags | BindingFlags.DeclaredOnly);
			if (info != null)
				return info;
		}
		throw new MissingFieldException(target.ToString(), field);
	}
}
