using UnityEngine;

/// <summary>
/// Drives the whole game flow as a state machine. There is one instance, reached through INSTANCE,
/// and each state has an Init and an Update method.
/// </summary>
public class Game : MonoBehaviour
{
	private const float c_waitTime				= 1f;
	private const float c_startGameTime			= 2f;
	private const float c_campaignEndGameTime	= 3f;
	private const float c_finishedGameTime		= 3f;
	
	/// <summary>
	/// Set in Awake. Anything that reads INSTANCE before this object has awoken gets null.
	/// </summary>
	private static Game s_instance = null;

	// Datas
	private GameData m_gameData;

	// Music / Sounds
	private GameMusic m_gameMusic;
	private GUISounds m_guiSounds;

	// Game mode & state
	private eMode m_mode = eMode.mission;
	private eState m_state = eState.None;
	private float m_stateTime	= 0f;

	/// <summary>
	/// In mission mode this holds the eMission value cast to int. In survival mode it is the index
	/// of the current wave and goes up by one after each finished wave.
	/// </summary>
	private int m_waveNumber		= 0;
	private eSurvival m_survival	= eSurvival.none;

	// Game objects
	private Player m_player;
	private EnemyManager m_enemyManager;
	private Rain m_rain;
	private BackgroundManager m_background;

	private delegate void InitDelegate();
	private delegate void UpdateDelegate();
	private InitDelegate m_delInit;
	private UpdateDelegate m_delUpdate;

	// const
	public enum eMode
	{
		mission = 0,
		survival,
	}
	
	public enum eState
	{
		None	= 0,
		Tutorial,
		VideoAd,
		Start,
		Intro,
		Gameplay,
		End,
		Results,
		Finished,
		Qty
	}

	// properties
	public bool IsPlaying
	{
		get { return m_state != eState.None; }
	}

	public eMode Mode
	{
		get { return m_mode; }
	}

	public int WaveNumber
	{
		get { return m_waveNumber; }
	}
	public Rain Rain
	{
		get { return m_rain; }
	}

	public BackgroundManager Background
	{
		get { return m_background; }
	}
	
	public GUISounds Sounds
	{
		get { return m_guiSounds; }
	}
	
	/// <summary>
	/// Setting the same state again does nothing, so the Init method and the state timer only run
	/// on a real change.
	/// </summary>
	private eState State
	{
		set { 
			if(m_state != value)
			{
				m_state		= value;
				// The timer restarts on every change, so every timeout in the Update methods
				// counts from the moment that state was entered.
				m_stateTime	= 0f;

				switch(m_state)
				{
				case eState.None:
					m_delInit	= new InitDelegate(InitNone);
					m_delUpdate	= new UpdateDelegate(UpdateNone);
					break;
				case eState.Tutorial:
					m_delInit	= new InitDelegate(InitTutorial);
					m_delUpdate	= new UpdateDelegate(UpdateTutorial);
					break;
				case eState.VideoAd:
					m_delInit	= new InitDelegate(InitVideoAd);
					m_delUpdate	= new UpdateDelegate(UpdateVideoAd);
					break;
				case eState.Start:
					m_delInit	= new InitDelegate(InitStart);
					m_delUpdate	= new UpdateDelegate(UpdateStart);
					break;
				case eState.Intro:
					m_delInit	= new InitDelegate(InitIntro);
					m_delUpdate	= new UpdateDelegate(UpdateIntro);
					break;
				case eState.Gameplay:
					m_delInit	= new InitDelegate(InitGameplay);
					m_delUpdate	= new UpdateDelegate(UpdateGameplay);
					break;
				case eState.End:
					m_delInit	= new InitDelegate(InitEnd);
					m_delUpdate	= new UpdateDelegate(UpdateEnd);
					break;
				case eState.Results:
					m_delInit	= new InitDelegate(InitResults);
					m_delUpdate	= new UpdateDelegate(UpdateResults);
					break;
				case eState.Finished:
					m_delInit	= new InitDelegate(InitFinish);
					m_delUpdate	= new UpdateDelegate(UpdateFinish);
					break;
				}

				if(m_delInit != null)
				{
					// Init runs inside the setter. A state change made by an Init method therefore
					// nests, and it happens before the caller's next line.
					m_delInit();
				}
			}
		}
	}
	
	public eState GameState
	{
		get { return m_state; }
	}
	
	public Player Player
	{
		get { return m_player; }
	}

	public EnemyManager EnemyManager
	{
		get { return m_enemyManager; }
	}

	public GameData GameData
	{
		get { return m_gameData; }
	}

	public GameMusic GameMusic
	{
		get { return m_gameMusic; }
	}

	public static Game INSTANCE
	{
		get { return s_instance; }
	}
		
	// Update handlers
	void Awake()
	{
		s_instance	= this;

		m_gameData	= new GameData();
		// Buying the no-ads option or unlocking everything turns off both banner and video ads for
		// the rest of the session.
		if(GameData.HasNoAds.Value || GameData.EverythingFree.Value)
		{
			OTCore.INSTANCE.Ads.IsActive			= false;
			OTCore.INSTANCE.VideoAds.IsActive		= false;
		}

		// Create Sound Objects
		GameObject go = new GameObject("GameMusic");
		go.transform.parent = transform;
		m_gameMusic = go.AddComponent<GameMusic>();

		GameObject go2 = new GameObject("GuiSounds");
		go2.transform.parent = transform;
		m_guiSounds = go2.AddComponent<GUISounds>();

		m_rain			= (Rain)FindObjectOfType(typeof(Rain));
		m_background	= (BackgroundManager)FindObjectOfType(typeof(BackgroundManager));
	}
	
	void FixedUpdate()
	{
		// Time is added before the state update, so on the first tick after a change m_stateTime
		// already holds one fixed step.
		m_stateTime += OTCore.INSTANCE.Time.FixedDeltaTime;

		if(m_delUpdate != null)
		{
			m_delUpdate();
		}
	}

	// A key press lasts one rendered frame, which may hold no fixed step or several, so Escape is
	// read here.
	void Update()
	{
		UpdateControls();
	}

	void OnApplicationPause (bool isPaused)
	{
		// Manages the pause. We don't care whether the app is being paused or resumed, we always want to pause the game itself.
		switch(GameState)
		{
		case Game.eState.Gameplay:
		case Game.eState.End:
			OnPause();
			break;
		}
	}

	/// <summary>
	/// Starts a survival run at startingWave. The game counter goes up only here, so mission games
	/// do not count toward the video ad interval.
	/// </summary>
	public void OnSurvivalStart(eSurvival survival, int startingWave)
	{		
		m_mode			= eMode.survival;
		m_survival		= survival;
		m_waveNumber	= startingWave;

		GameData.NbGamesPlayed.Value++;
	
		// Bring the player to the correct state.
		if(!GameData.SawTutorial.Value)
		{
			State = eState.Tutorial;
		}
		else if(!m_gameData.HasNoAds.Value && 
			!m_gameData.EverythingFree.Value && 
			OTCore.INSTANCE.XML.GetInt("videoad", "nbsurvivalforad") != 0 && 
			GameData.NbGamesPlayed.Value % (int)OTCore.INSTANCE.XML.GetInt("videoad", "nbsurvivalforad") == 0)
		{
			State = eState.VideoAd;
		}
		else
		{
			State = eState.Start;
		}
	}

	public void OnMissionStart(eMission mission)
	{
		m_mode			= eMode.mission;
		// The mission enum value is stored as the wave number, and GetCurrentWave casts it back.
		m_waveNumber	= (int)mission;
	
		// Bring the player to the correct state.
		if(!GameData.SawTutorial.Value)
		{
			State = eState.Tutorial;
		}
		else
		{
			State = eState.Start;
		}
	}
	
	// Event called when the player is finished throwing everything.
	public void OnEnemyEnd()
	{
		State = eState.End;
	}

	/// <summary>
	/// Puts the camera back to full screen right away, the same way the Results state does, before
	/// Finished starts its timed wrap-up.
	/// </summary>
	public void OnGameFinished()
	{
		OTCameras.INSTANCE.GameCamera.FinalZoom				= OTCameras.INSTANCE.GameCamera.FullScreen;
		OTCameras.INSTANCE.GameCamera.SpecialZoomPixels		= 0;
		OTCameras.INSTANCE.GameCamera.ZoomTime				= 1f;
		OTCameras.INSTANCE.GameCamera.SetTranslateState(OTGameCamera.eTranslateState.Idle);
		OTCameras.INSTANCE.GameCamera.SetSpiralActive(false);
		OTCameras.INSTANCE.GameCamera.Behaviour				= OTGameCamera.eBehaviour.normal;

		State = eState.Finished;
	}


	/// <summary>
	/// The result depends on m_mode and m_waveNumber. After InitEnd bumps the survival wave, this
	/// returns the next wave, not the one just played.
	/// </summary>
	public Wave GetCurrentWave()
	{
		switch(m_mode)
		{
		case eMode.mission:
			return Waves.GetMission((eMission)m_waveNumber);
		case eMode.survival:
			return Waves.GetSurvival(m_survival, m_waveNumber);
		default:
			return null;
		}
	}

	/// <summary>
	/// The callback gets true when ads are turned off. This lets a reward be given without showing
	/// a video.
	/// </summary>
	public void CreateVideoAd(OTAds.VideoAdCompleteDelegate del)
	{
		if(m_gameData.HasNoAds.Value || m_gameData.EverythingFree.Value)
		{
			if(del != null)
			{
				del(true, string.Empty);
			}
			return;
		}

		// Only show rewarded videos if we're under a certain probability.
		float chance = OTCore.INSTANCE.XML.GetFloat("unityad", "probability");
		float percentChance = Random.Range(0f, 1f);
		// Random.Range with floats can return 1, so a chance of exactly 1 is checked on its own to
		// make sure the video always plays.
		if(percentChance < chance || chance == 1f)
		{
			OTCore.INSTANCE.VideoAds.CreateVideo(del);
		}
		else if(del != null)
		{
			del(false, string.Empty);
		}
	}

	// **************************************************************
	// State methods
	// **************************************************************

	// ** No state

	void InitNone()
	{
	}
	
	void UpdateNone()
	{
	}

	// ** Tutorial state

	// Called when we're opening the tutorial
	void InitTutorial()
	{
		TutorialGUIManager.INSTANCE.Show();
	}
	// Called when we're waiting for the tutorial to be done.
	void UpdateTutorial()
	{
		if(!TutorialGUIManager.INSTANCE.IsShowing)
		{
			State = eState.Start;
		}
	}

	// ** Video Ad state

	// Called when we're checking if we should display a video ad.
	void InitVideoAd()
	{
		// No callback is passed, so this state never waits for the ad to end. It only waits out
		// its fixed timer.
		OTCore.INSTANCE.VideoAds.CreateVideo(null);
	}
	// Called after seeing the ad, or if there were problems.
	void UpdateVideoAd()
	{
		// The Start state begins two seconds after this state was entered, whatever the ad did.
		if(m_stateTime >= c_startGameTime)
		{
			State = eState.Start;
		}
	}

	// ** Start state

	// Called when we're starting the game (the environment exists, we've placed our first starting objects, etc.)
	void InitStart()
	{
		// Runs before anything else in this state. It depends on mode and wave already being set
		// by OnSurvivalStart or OnMissionStart.
		ProjectilePathManager.INSTANCE.Initialize();

		if(Mode == eMode.mission)
		{
			// Survival mode calls this per wave in AdjustEnvironment instead. Mission mode calls
			// it once here.
			m_background.OnWaveStart();
		}
		
		// Create the player.
		GameObject playerObject;

		Player.eSkin skin		= Player.eSkin.normal;
		// A skin forced by the wave wins. Otherwise the saved skin is used only when the wave uses
		// the "Throw" path, and any other path gets the normal skin.
		if(GetCurrentWave().ForcedPlayerSkin != Player.eSkin.none)
		{
			skin = GetCurrentWave().ForcedPlayerSkin;
		}
		else
		{
			// If the player is throwing, he has to wear the normal skin but custom projectiles.
			if(GetCurrentWave().ThrowPathName != "Throw")
			{
				skin = Player.eSkin.normal;
			}
			else
			{
				skin = (Player.eSkin)GameData.PlayerSkin.Value;
			}
		}

		switch(skin)
		{
		case Player.eSkin.normal	:	playerObject = Instantiate(Resources.Load("Prefabs/Player"))			as GameObject;	break;
		case Player.eSkin.tophat	:	playerObject = Instantiate(Resources.Load("Prefabs/PlayerHat"))			as GameObject;	break;
		// The retro skin has two prefabs. The mission one is used only when the wave's MissionSkin
		// is retro.
		case Player.eSkin.retro		:
			{
				if(GetCurrentWave().MissionSkin == eMissionSkin.retro)
				{
					playerObject = Instantiate(Resources.Load("Prefabs/PlayerRetro"))		as GameObject;
				}
				else
				{
					playerObject = Instantiate(Resources.Load("Prefabs/PlayerRetroSurvival"))		as GameObject;
				}
			}
				break;

		case Player.eSkin.cthulhu	:	playerObject = Instantiate(Resources.Load("Prefabs/PlayerCthulhu"))		as GameObject;	break;
		default						:	playerObject = Instantiate(Resources.Load("Prefabs/Player"))			as GameObject;	break;
		}

		playerObject.name			= "Player";
		playerObject.transform.parent = transform;
		m_player = playerObject.GetComponent<Player>();
		m_player.OnGameIntroStart();

		// A new EnemyManager is created for every game. Cleanup destroys it, so Start must run
		// again before the next Intro.
		GameObject go		= new GameObject("EnemyManager");
		m_enemyManager		= go.AddComponent<EnemyManager>();
	}
	
	// Called until the player doesn't have to wait anymore.
	void UpdateStart()
	{
		if(m_stateTime >= c_waitTime)
		{
			State = eState.Intro;
		}
	}

	// ** Wave Intro

	void InitIntro()
	{
		if(GameData.HasRecording.Value)
		{
			OTCore.INSTANCE.Recorder.StartRecording();
		}

		// Show the wave name in the Wave Text
		GameGUIManager.INSTANCE.WaveText.gameObject.SetActive(true);
		if(Mode == eMode.mission)
		{
			GameGUIManager.INSTANCE.WaveText.Text = GetCurrentWave().Name;
		}
		else
		{
			GameGUIManager.INSTANCE.WaveText.Text = "GET READY";
		}
		GameGUIManager.INSTANCE.WaveText.GetComponent<OTTextWave>().DoAnimation(OnWaveAnimationComplete);

		// Take control of the camera. To do that, we need an empty frame first in the camera.
		AdjustEnvironment();

		// Adding our objects MUST be the last thing we do.
		m_player.OnWaveStart();
		m_enemyManager.OnWaveStart(GetCurrentWave());

		// Fade out the ambient sound.
		m_gameMusic.StopAmbient();
	}
	
	void UpdateIntro()
	{
			
	}

	/// <summary>
	/// The Intro state has no timeout. It only ends when the wave text animation calls this.
	/// </summary>
	void OnWaveAnimationComplete()
	{
		State = eState.Gameplay;
	}

	void OnNewWaveAnimationComplete()
	{
		GameGUIManager.INSTANCE.ScoreText.gameObject.SetActive(true);
		m_player.Score.UpdateText();
	}

	// ** Wave Gameplay

	// Called when the wave is started, at the end of the intro.
	void InitGameplay()
	{
		// Show the wave name in the Wave Text now so the Intro doesn't get crowded
		if(GetCurrentWave().WaveName != string.Empty)
		{
			GameGUIManager.INSTANCE.WaveText.gameObject.SetActive(true);
			GameGUIManager.INSTANCE.WaveText.Text = GetCurrentWave().WaveName;
			GameGUIManager.INSTANCE.WaveText.GetComponent<OTTextWave>().DoAnimation(OnNewWaveAnimationComplete);

			GameGUIManager.INSTANCE.ScoreText.gameObject.SetActive(false);
		}
		else
		{
			GameGUIManager.INSTANCE.ScoreText.gameObject.SetActive(true);
		}

		// Enable the pause button.
		GameGUIManager.INSTANCE.PauseButton.gameObject.SetActive(true);
		GameGUIManager.INSTANCE.PauseButton.DelOnClick = OnPause;

		// If the user decided to remove the UI for the game, set it.
		if(OTCore.INSTANCE.GUI.IsGameUIHidden)
		{
			GameGUIManager.INSTANCE.SetUIVisible(false);
		}

		m_player.OnGameIntroEnd();
		m_enemyManager.OnGameIntroEnd(GetCurrentWave());

		m_player.Score.UpdateText();

		m_gameMusic.Play(GetCurrentWave().Music);
	}

	// From now on, the player can throw anytime.
	void UpdateGameplay()
	{
	}

	// ** Wave End

	// Called when we know the player is done throwing (he has thrown the max number of eggs, or the first starting objects, ...)
	void InitEnd()
	{
		// We increment in Survival mode so we know the wave is already done.
		if(Mode == eMode.survival)
		{
			// Survival counts the wave as done here, so UpdateEnd and GetCurrentWave already work
			// on the next wave.
			m_waveNumber++;
		}
	}
	
	// Cleanup all the objects still on the screen, then show the results, or the new survival wave.
	void UpdateEnd()
	{
		switch(m_mode)
		{
		case eMode.mission:
			{
				// Force the player to end, and then let the enemies leave.
				if(m_stateTime >= 1.5f && m_player.IsPlaying)
				{
					m_player.OnWaveEnd();
					m_enemyManager.OnWaveEnd(false);
				}
				// After a fixed time, we see the results.
				else if(m_stateTime >= c_campaignEndGameTime)
				{
					m_player.Hunger.SetVisible(false);

					State = eState.Results;
				}

			}
			break;
		case eMode.survival:
			{
				// We wait until everything is thrown.
				if(m_enemyManager.CanAllEnemiesThrow())
				{
					AdjustEnvironment();
					
					m_player.OnWaveStart();
					m_enemyManager.OnWaveStart(GetCurrentWave());

					State = eState.Gameplay;
				}
			}
			break;
		}
	}

	// ** Results

	// Checks if it's time to go back to the Main menu.
	void InitResults()
	{
		// Stop the recording.
		if(GameData.HasRecording.Value)
		{
			OTCore.INSTANCE.Recorder.StopRecording();
		}

		// Show the results.
		ResultsGUIManager.INSTANCE.Show(ShowMissionMenu);

		OTCameras.INSTANCE.GameCamera.FinalZoom				= OTCameras.INSTANCE.GameCamera.FullScreen;
		OTCameras.INSTANCE.GameCamera.SpecialZoomPixels		= 0;
		OTCameras.INSTANCE.GameCamera.ZoomTime				= 1f;
		OTCameras.INSTANCE.GameCamera.SetTranslateState(OTGameCamera.eTranslateState.Idle);
		OTCameras.INSTANCE.GameCamera.SetSpiralActive(false);
		OTCameras.INSTANCE.GameCamera.Behaviour				= OTGameCamera.eBehaviour.normal;

		// Remove all the nice weather for the Mission Menu.
		ResetEnvironment();
		
		// Disable the pause button.
		GameGUIManager.INSTANCE.PauseButton.gameObject.SetActive(false);
	}
	
	void UpdateResults()
	{
	}

	// **************************************************************
	// Update methods
	// **************************************************************

	void UpdateControls()
	{
		switch(GameState)
		{
		case Game.eState.Gameplay:
		case Game.eState.End:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				OnPause();
			}
			break;
		}
	}

	// **************************************************************
	// Method
	// **************************************************************

	void ShowMissionMenu()
	{
		// Clearing the state first stops the Update methods from touching the player and enemies
		// that Cleanup destroys.
		State = eState.None;

		// Cleanup now since we don't need to keep the player anymore
		Cleanup();

		// Lock the GUI since we're waiting for the end of the results.
		OTCore.INSTANCE.GUI.SetGUILocked(true, 1f);

		// A forced mission shows a one-button message at the end instead of the mission menu.
		if(Constants.ForcedMission != eMission.none)
		{
			MessageGUIManager.INSTANCE.QueuePopMessage(new GUIMessage("ForcedMission", "MESSAGE", Constants.ForcedMissionEnd, string.Empty));
			OneButtonGUIManager.INSTANCE.Show();
		}
		else
		{
			MissionSelectGUIManager.INSTANCE.CurrentMissionMenu.Show();
		}
	}

	void InitFinish()
	{
		// EnemyManager can be null if the game finishes before the Start state has run.
		if(m_enemyManager != null)
		{
			m_enemyManager.OnGameFinished();
		}


		// Disable the pause button.
		GameGUIManager.INSTANCE.PauseButton.gameObject.SetActive(false);
	}
	
	void UpdateFinish()
	{
		// Wrap-up waits three seconds after Finished was entered, to give the enemies time to
		// finish.
		if(m_stateTime >= c_finishedGameTime)
		{
			ResetEnvironment();
			
			GameGUIManager.INSTANCE.SetUIVisible(false);
			OTCore.INSTANCE.Recorder.StopRecording();

			// Update / Save the metadata
			if(OTCore.INSTANCE.Recorder.HasRecording() && Mode == eMode.survival)
			{
				OTCore.INSTANCE.Recorder.SetMetadata("body", "I ate " + Player.TotalProjectilesEaten.Count + " fruits and veggies in survival mode! http://game.example/");
			}

			// We're now either going to the mission menu, or the finish menu (if it's survival mode)
			if(Mode == eMode.mission)
			{
				Game.INSTANCE.GameMusic.StopMusic();
				ShowMissionMenu();
			}
			else
			{
				// Hide the hunger before showing the results.
				m_player.Hunger.SetVisible(false);

				FinishGUIManager.INSTANCE.Show(HomeFinish, RestartFinish, m_survival);
				State = eState.None;
			}
		}
	}

	void HomePause()
	{
		Player.Starve(false);
	}
	
	void OnPause()
	{
		PauseGUIManager.INSTANCE.Show(HomePause);
	}
	
	/// <summary>
	/// A restart always begins survival again at wave 0. Cleanup has to come first because the
	/// Start state creates a new player and a new EnemyManager.
	/// </summary>
	void RestartFinish()
	{
		Cleanup();
		OnSurvivalStart(m_survival, 0);
	}
	
	void HomeFinish()
	{
		State = eState.None;
		
		// Cleanup now since we don't need to keep the player anymore
		Cleanup();

		MenuGUIManager.INSTANCE.SetMainMenuVisible(true);
	}

	/// <summary>
	/// Expects both the player and the EnemyManager to exist. Calling it twice without a new Start
	/// in between would fail on the destroyed or null objects.
	/// </summary>
	void Cleanup()
	{
		m_enemyManager.OnWaveEnd(true);
		
		Destroy(m_enemyManager.gameObject);
		Destroy(m_player.gameObject);

		GameGUIManager.INSTANCE.ScoreText.gameObject.SetActive(false);
	}

	void AdjustEnvironment()
	{
		if(Mode == eMode.survival)
		{
			m_background.OnWaveStart();
		}

		m_rain.State					= GetCurrentWave().RainState;
		
		// The fade time is 2 seconds when a wave effect is turned on and 1 second when it is
		// cleared.
		if(GetCurrentWave().OverlayEffect != OTOverlay.eEffect.None)
		{
			OTCore.INSTANCE.Overlay.SetEffect(GetCurrentWave().OverlayEffect, 2f, Color.white,
				eSortingLayer.Foreground, 10, eLayer.Game);
		}
		else
		{
			OTCore.INSTANCE.Overlay.SetEffect(OTOverlay.eEffect.None, 1f, Color.white,
				eSortingLayer.Foreground, 10, eLayer.Game);
		}

		// Camera
		OTCameras.INSTANCE.GameCamera.SpecialZoomPixels		= GetCurrentWave().ZoomPixels;
		OTCameras.INSTANCE.GameCamera.ZoomTime				= GetCurrentWave().ZoomTime;
		OTCameras.INSTANCE.GameCamera.SetTranslateState(GetCurrentWave().TranslateState);
		// The spiral is active whenever the wave has any nonzero spiral speed.
		OTCameras.INSTANCE.GameCamera.SetSpiralActive(GetCurrentWave().SpiralSpeed != 0f);
		OTCameras.INSTANCE.GameCamera.Behaviour				= GetCurrentWave().CameraBehaviour;
		
	}

	void ResetEnvironment()
	{
		m_rain.State				= Rain.eState.none;

		m_background.Reset();	

		// Remove the overlay effect.
		if(GetCurrentWave().OverlayEffect != OTOverlay.eEffect.None)
		{
			OTCore.INSTANCE.Overlay.SetEffect(OTOverlay.eEffect.None, 1f, Color.white, 
				eSortingLayer.Foreground, 10, eLayer.Game);
		}
	}
}
