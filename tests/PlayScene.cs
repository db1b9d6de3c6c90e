// The second shared test helper: the game scene and prefabs that a play of the game needs (what the engine's
// scene file and Resources would hold), built with Scene's primitives, and a frame loop that stands for the
// animation clips' events (the shark's intro, the monkeys' throws).
using System;
using UnityEngine;
using Xunit;

public static class PlayScene
{
	// The monkeys' prefab names (EnemyManager's list and the waves' ForcedEnemy values).
	private static readonly string[] c_monkeys = { "Ginger", "Blue", "Green", "Pink", "Purple", "Red", "Yellow", "BlackNWhite", "Retro", "Broccoli" };
	private static readonly string[] c_throwGroups = { "Throw", "Wind", "ThrowCthulhu", "WindCthulhu", "ThrowRetro", "ThrowAround" };
	private static readonly string[] c_bounceGroups = { "Bounce", "BounceCthulhu", "BounceRetro", "BounceAround" };

	// Where the shark's mouth is: every throw path ends there.
	public static readonly Vector3 Mouth = new Vector3(0f, -0.6f, 0f);

	// Hold a finger on the screen (the shark's mouth open) in every Frame (Play, PlayUntil, PlayTo). A giant fruit
	// is chewed by opening the mouth again and again: toggle it between frames.
	public static bool MouthOpen;

	public static Rain Rain;
	public static BackgroundManager Background;
	public static GameGUIManager GameGUI;
	public static PauseGUIManager Pause;
	public static ResultsGUIManager Results;
	public static TutorialGUIManager Tutorial;
	public static OneButtonGUIManager OneButton;
	public static MissionSelectGUIManager MissionSelect;
	public static MissionGUIManager ClassicMissions;
	public static MissionGUIManager PremiumMissions;
	// Set by MainMenu only.
	public static MenuGUIManager Menu;
	public static MessageGUIManager Messages;

	private static Player s_introDone;

	// Cameras, the game scene's objects, the prefabs, then the "Game" object, and one frame so that every
	// Start has run (as when the scene has loaded). The mission select screen is left on the classic list, as
	// when a mission is started from it. Call after Scene.Reset().
	public static Game Build()
	{
		MouthOpen = false;
		s_introDone = null;
		Menu = null;
		Messages = null;
		Scene.Cameras();
		Prefabs();
		Environment();
		GUI();
		Game game = Scene.Game();
		Scene.Frames(1);
		Scene.Set(MissionSelect, "m_currentMissionMenu", ClassicMissions);
		return game;
	}

	// Build, the tutorial already seen, and the mission started as its icon starts it.
	public static Game StartMission(eMission mission)
	{
		Game game = Build();
		game.GameData.SawTutorial.Value = true;
		game.OnMissionStart(mission);
		return game;
	}

	// The main menu (title, six buttons) and the message popup, for flows that end on them (call after Build). Two
	// seconds on, the menu shows itself, or the one-button screen when Constants.ForcedMission is set.
	public static MenuGUIManager MainMenu()
	{
		Menu = Scene.Menu();
		Messages = Scene.Messages();
		Scene.Frames(1);
		return Menu;
	}

	// In the Results state: waits until the results screen shows its critique and takes taps, then taps its back
	// button (the mission menu, or the forced mission's message, follows a second later).
	public static void LeaveResults()
	{
		Assert.True(PlayUntil(() => Scene.Get<object>(Results, "m_state").ToString() == "wait", 15), "The results screen never waited for a tap");
		Scene.Click(Child(Results, "Results/back"));
	}

	// A descendant by its path of names ("Results/back").
	public static Transform Child(Component root, string path)
	{
		return root.transform.FindChild(path);
	}

	// Runs the game for that long (see Frame).
	public static void Play(float seconds)
	{
		for (int i = Mathf.RoundToInt(seconds / UnityHost.FrameTime); i > 0; i--)
			Frame();
	}

	// Runs the game until the condition holds, at most maxSeconds; false if it never did.
	public static bool PlayUntil(Func<bool> condition, float maxSeconds = 60f)
	{
		for (int i = Mathf.RoundToInt(maxSeconds / UnityHost.FrameTime); i > 0 && !condition(); i--)
			Frame();
		return condition();
	}

	public static void PlayTo(Game.eState state, float maxSeconds = 60f)
	{
		Assert.True(PlayUntil(() => Game.INSTANCE.GameState == state, maxSeconds),
			"Game state " + state + " not reached in " + maxSeconds + " s; it is " + Game.INSTANCE.GameState);
	}

	// One frame, with a finger on the screen if MouthOpen, then the animation events the clips would call: the
	// shark's intro ends once the wave intro has begun, and a monkey holding a projectile throws it
	// (unless a teasing monkey's clip is still paused).
	public static void Frame()
	{
		if (MouthOpen)
			Input.Tap(new Vector2(Screen.width / 2, Screen.height / 2));
		UnityHost.Step();

		Game game = Game.INSTANCE;
		if (game == null)
			return;
		Player player = game.Player;
		if (player != null && !ReferenceEquals(player, s_introDone) && game.GameState >= Game.eState.Intro)
		{
			s_introDone = player;
			Scene.Call(player, "OnIntroAnimEnd");
		}
		EnemyManager enemies = game.EnemyManager;
		if (enemies == null)
			return;
		for (int i = 0; i < EnemyManager.MaxEnemies; i++)
		{
			Enemy enemy = enemies.GetEnemy(i);
			if (enemy != null && enemy.gameObject.activeInHierarchy && Scene.Get<GameObject>(enemy, "m_heldProjectile") != null
				&& Scene.Get<float>(enemy, "m_animatorSpeed") != 0f)
			{
				Scene.Call(enemy, "OnThrow");
				Scene.Call(enemy, "OnThrowEnd");
			}
		}
	}

	// Resources: the shark of each skin, its hunger meters, the monkeys.
	private static void Prefabs()
	{
		Shark("Prefabs/Player", Player.eSkin.normal);
		Shark("Prefabs/PlayerHat", Player.eSkin.tophat);
		Shark("Prefabs/PlayerRetro", Player.eSkin.retro);
		Shark("Prefabs/PlayerRetroSurvival", Player.eSkin.retro);
		Shark("Prefabs/PlayerCthulhu", Player.eSkin.cthulhu);
		HungerMeter("Prefabs/HungerMeter2");
		HungerMeter("Prefabs/HungerMeterRetro");
		foreach (string name in c_monkeys)
		{
			GameObject monkey = Scene.Asleep("Monkey" + name, typeof(Animator), typeof(Enemy));
			Transform pivots = Scene.Make("throwpivots", monkey.transform).transform;
			for (int i = 0; i < 3; i++)
				Scene.Make("pivot" + i, pivots).transform.localPosition = new Vector3(0f, 0.1f * i, 0f);
			Resources.AddPrefab("Prefabs/Monkey" + name, monkey);
		}
	}

	private static void Shark(string path, Player.eSkin skin)
	{
		GameObject shark = Scene.Asleep("Player", typeof(Animator), typeof(OTTransformBump), typeof(OTTransformShake), typeof(Player));
		shark.GetComponent<Player>().m_skin = skin;
		shark.transform.position = Mouth;
		foreach (string name in new[] { "BiteParticles", "ScoreParticles", "LightningParticles", "FlashParticles" })
			Scene.Make(name, shark.transform, typeof(ParticleSystem));
		Resources.AddPrefab(path, shark);
	}

	private static void HungerMeter(string path)
	{
		GameObject meter = Scene.Asleep("HungerMeter", typeof(HungerMeter2));
		foreach (string name in new[] { "G", "N", "O", "R", "Y" })
			Scene.Make(name, meter.transform, typeof(SpriteRenderer));
		Scene.Make("FoodIcon", meter.transform, typeof(SpriteRenderer), typeof(OTTransformShake));
		Transform shield = Scene.Make("Shield", meter.transform, typeof(SpriteRenderer), typeof(OTTransformShake)).transform;
		Scene.Make("Meat", shield, typeof(SpriteRenderer)).transform.localPosition = new Vector3(0.1f, 0f, 0f);
		Scene.Make("MeatBG", shield, typeof(SpriteRenderer)).transform.localPosition = new Vector3(0.1f, 0f, 0f);
		Resources.AddPrefab(path, meter);
	}

	// The game scene: rain, backgrounds, the monkeys' pivots, the projectile paths and templates.
	private static void Environment()
	{
		GameObject rain = Scene.Asleep("Weather");
		Scene.Make("Rain", rain.transform, typeof(ParticleSystem));
		Scene.Make("Splash", rain.transform, typeof(ParticleSystem));
		Transform water = Scene.Make("WaterSplash", rain.transform).transform;
		foreach (string row in new[] { "top", "mid", "bottom" })
			Scene.Make("RainSplashRow_" + row, water, typeof(ParticleSystem));
		Scene.Make("Lightning", rain.transform, typeof(SpriteRenderer));
		Transform extreme = Scene.Make("ExtremeRain", rain.transform).transform;
		for (int i = 0; i < 2; i++)
			Scene.Make("Drops" + i, extreme, typeof(SpriteRenderer), typeof(OTSpriteFade));
		Scene.Make("WindSplash", rain.transform, typeof(ParticleSystem));
		Rain = Scene.Wake(rain).AddComponent<Rain>();

		GameObject background = Scene.Make("Background");
		Background = background.AddComponent<BackgroundManager>();
		Background.m_normal = Scene.Make("Normal", background.transform, typeof(SpriteRenderer));
		Background.m_night = Scene.Make("Night", background.transform, typeof(SpriteRenderer));
		Background.m_retro = Scene.Make("Retro", background.transform, typeof(SpriteRenderer));

		foreach (string name in new[] { "EnemyPivots", "EnemyPivotsRetro" })
		{
			Transform pivots = Scene.Make(name).transform;
			for (int i = 0; i < 3; i++)
			{
				Transform pivot = Scene.Make(i.ToString(), pivots).transform;
				pivot.position = new Vector3(i - 1f, 0.8f, 0f);
				Scene.Make("particles", pivot, typeof(ParticleSystem));
			}
		}

		GameObject paths = Scene.Make("ProjectilePaths");
		foreach (string group in c_throwGroups)
		{
			Transform parent = Scene.Make(group, paths.transform).transform;
			for (int i = 0; i < 3; i++)
				Path(i.ToString(), parent, new Vector3(i - 1f, 0.8f, 0f), new Vector3(0.5f * i - 0.5f, 1.2f, 0f), Mouth);
		}
		foreach (string group in c_bounceGroups)
			Path("0", Scene.Make(group, paths.transform).transform, Mouth, new Vector3(0.5f, 0f, 0f), new Vector3(1f, -1.5f, 0f));
		paths.AddComponent<ProjectilePathManager>();

		GameObject projectiles = Scene.Make("Projectiles");
		Template("Bomb", projectiles.transform, global::Projectile.eFruitType.none);
		Template("RetroBomb", projectiles.transform, global::Projectile.eFruitType.none);
		Transform originals = Scene.Make("Originals", projectiles.transform).transform;
		for (Projectile.eFruitType type = 0; type < Projectile.eFruitType.qty; type++)
			Template(type.ToString(), originals, type);
		Scene.Make("Clones", projectiles.transform);
		projectiles.AddComponent<ProjectileManager>();
	}

	private static void Path(string name, Transform parent, params Vector3[] points)
	{
		GameObject path = Scene.Make(name, parent);
		for (int i = 0; i < points.Length; i++)
			Scene.Make(i.ToString("D3"), path.transform).transform.position = points[i];
		path.AddComponent<ProjectilePath>();
	}

	private static void Template(string name, Transform parent, Projectile.eFruitType type)
	{
		GameObject go = Scene.Make(name, parent, typeof(SpriteRenderer), typeof(Projectile));
		go.GetComponent<Projectile>().m_fruitType = type;
	}

	// The screens a play reaches: the game's own GUI, pause, results, tutorial, one-button message, mission select.
	private static void GUI()
	{
		GameObject game = Scene.Asleep("GameGUI");
		OTText wave = Scene.Text("Wave", game.transform);
		wave.gameObject.AddComponent<OTTextWave>();
		GameGUI = game.AddComponent<GameGUIManager>();
		GameGUI.m_score = Scene.Text("Score", game.transform);
		GameGUI.m_wave = wave;
		GameGUI.m_pauseBtn = Scene.Button("PauseBtn", game.transform);
		Scene.Wake(game);

		GameObject pause = Scene.Asleep("PauseGUI");
		Transform panel = Scene.Make("Results", pause.transform).transform;
		Scene.Button("back", panel);
		Scene.Button("home", panel);
		Pause = Scene.Wake(pause).AddComponent<PauseGUIManager>();

		GameObject results = Scene.Asleep("ResultsGUI");
		panel = Scene.Make("Results", results.transform).transform;
		Scene.Button("back", panel);
		Scene.Button("share", panel);
		OTText critique = Scene.Text("Critique", panel);
		critique.gameObject.AddComponent<OTTextWave>();
		critique.gameObject.AddComponent<AutoRainbow>();
		Scene.Make("Perfect", critique.transform, typeof(SpriteRenderer));
		Scene.Text("Eaten", panel);
		Scene.Text("Missed", panel);
		Scene.Make("EatenPivot", panel);
		Scene.Make("MissedPivot", panel);
		Results = Scene.Wake(results).AddComponent<ResultsGUIManager>();

		Tutorial = TutorialScreen();
		OneButton = OneButtonScreen();
		ClassicMissions = MissionMenu("ClassicMissionGUI", ePrize.tophat);
		PremiumMissions = MissionMenu("PremiumMissionGUI", ePrize.retro);
		MissionSelect = MissionSelectScreen();
		MissionSelect.m_classicMission = ClassicMissions;
		MissionSelect.m_premiumMission = PremiumMissions;
	}

	// The tutorial a mission opens with until it has been seen.
	public static TutorialGUIManager TutorialScreen()
	{
		GameObject tutorial = Scene.Asleep("TutorialGUI");
		Scene.Button("Button", tutorial.transform);
		Scene.Make("Tutorial_01", tutorial.transform, typeof(SpriteRenderer));
		Scene.Make("results_0", tutorial.transform, typeof(SpriteRenderer));
		return Scene.Wake(tutorial).AddComponent<TutorialGUIManager>();
	}

	// The one-button screen that starts a forced mission.
	public static OneButtonGUIManager OneButtonScreen()
	{
		GameObject oneButton = Scene.Asleep("OneButtonGUI");
		Transform panel = Scene.Make("Results", oneButton.transform).transform;
		Scene.Button("button", panel);
		Scene.Text("Title", panel);
		return Scene.Wake(oneButton).AddComponent<OneButtonGUIManager>();
	}

	// The mission select screen with its four buttons; its two lists are set before its Start (the next frame).
	public static MissionSelectGUIManager MissionSelectScreen()
	{
		GameObject select = Scene.Asleep("MissionSelectGUI");
		Transform pivot = Scene.Make("Pivot", select.transform, typeof(OTGUIScreenAlign)).transform;
		foreach (string name in new[] { "BackBtn", "ClassicBtn", "PremiumBtn", "SkinBtn" })
			Scene.Button(name, pivot);
		return Scene.Wake(select).AddComponent<MissionSelectGUIManager>();
	}

	// A mission list and its prize, with an icon (named after its mission) for each mission from..to, if any.
	public static MissionGUIManager MissionMenu(string name, ePrize prize, int from = 0, int to = -1)
	{
		GameObject menu = Scene.Asleep(name);
		Transform pivot = Scene.Make("Pivot", menu.transform, typeof(OTGUIScreenAlign)).transform;
		Scene.Button("BackButton", pivot);
		Scene.Make("UnlockedPrize", pivot, typeof(SpriteRenderer));
		Scene.Make("LockedPrize", pivot, typeof(SpriteRenderer));
		for (int m = from; m <= to; m++)
		{
			GameObject icon = Scene.Make(((eMission)m).ToString(), pivot);
			Scene.Button("Icon", icon.transform);
			Scene.Make("Locked", icon.transform);
			Scene.Make("UnlockParticles", Scene.Make("Unlocked", icon.transform).transform, typeof(ParticleSystem));
			foreach (string text in new[] { "Name", "Percent", "PlayNow", "Unlock" })
				Scene.Text(text, icon.transform);
			icon.AddComponent<MissionIcon>().m_missionId = (eMission)m;
		}
		MissionGUIManager manager = menu.AddComponent<MissionGUIManager>();
		manager.m_prize = prize;
		Scene.Wake(menu);
		return manager;
	}
}
