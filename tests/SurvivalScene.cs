// Survival-only builders on top of PlayScene: the survival select screen, the finish screen with its trophies,
// and the main menu the finish screen goes home to.
using UnityEngine;

public static class SurvivalScene
{
	public static SurvivalSelectGUIManager Select;
	public static FinishGUIManager Finish;
	public static Trophies Trophies;

	// PlayScene's game (saw the tutorial already) with the survival screens; one frame so that every Start has run.
	// The shark resists 20 bombs, so an open mouth lives on until the test closes it.
	public static Game Build()
	{
		Game game = PlayScene.Build();
		game.GameData.SawTutorial.Value = true;
		((GameObject)Resources.Load("Prefabs/Player")).GetComponent<Player>().m_totalResist = 20;
		PlayScene.MainMenu();
		Select = SelectScreen();

		GameObject finish = Scene.Asleep("FinishGUI");
		Transform results = Scene.Make("Results", finish.transform, typeof(OTGUIScreenAlign)).transform;
		foreach (string name in new[] { "restart", "home", "leaderboards", "share", "rate" })
			Scene.Button(name, results);
		Scene.Text("ScoreVal", results);
		Scene.Text("BestVal", results).gameObject.AddComponent<AutoRainbow>();
		Scene.Text("Best", results).gameObject.AddComponent<AutoRainbow>();
		Scene.Make("BackTrophyShine", results, typeof(SpriteRenderer));
		Transform trophies = Scene.Make("Trophies", finish.transform).transform;
		Transform pivots = Scene.Make("Pivots", trophies).transform;
		Transform sprites = Scene.Make("Sprites", trophies).transform;
		for (int i = 0; i < 3; i++)
		{
			Scene.Make(i.ToString(), pivots);
			for (int j = 0; j < 3; j++)
				Scene.Make(i + j.ToString(), sprites, typeof(SpriteRenderer));
		}
		Scene.Make("30", sprites, typeof(SpriteRenderer));
		Transform particles = Scene.Make("Particles", trophies).transform;
		for (Projectile.eFruitType type = 0; type < Projectile.eFruitType.qty; type++)
			Scene.Make(type.ToString(), particles, typeof(ParticleSystem));
		Finish = finish.AddComponent<FinishGUIManager>();
		Trophies = trophies.gameObject.AddComponent<Trophies>();
		Scene.Wake(finish);
		Scene.Frames(1);
		return game;
	}

	// The survival select screen: a pivot with Back, the three modes and the skins.
	public static SurvivalSelectGUIManager SelectScreen()
	{
		GameObject select = Scene.Asleep("SurvivalSelectGUI");
		Transform pivot = Scene.Make("Pivot", select.transform, typeof(OTGUIScreenAlign)).transform;
		foreach (string name in new[] { "BackBtn", "ClassicBtn", "ExtremeBtn", "LightningBtn", "SkinBtn" })
			Scene.Button(name, pivot);
		return Scene.Wake(select).AddComponent<SurvivalSelectGUIManager>();
	}

	// The shark ate that many fruits this run, then starves: the finish screen rolls them and waits for a tap.
	public static void FinishWith(int eaten)
	{
		PlayScene.PlayTo(Game.eState.Gameplay);
		for (int i = 0; i < eaten; i++)
			Game.INSTANCE.Player.TotalProjectilesEaten.Add(Projectile.eFruitType.apple01);
		Scene.Set(Game.INSTANCE.Player.Score, "m_score", eaten);
		Game.INSTANCE.Player.Starve(false);
		FinishIsWaiting();
	}

	public static void FinishIsWaiting()
	{
		Xunit.Assert.True(PlayScene.PlayUntil(() => Scene.Get<object>(Finish, "m_state").ToString() == "wait", 30f));
	}
}
