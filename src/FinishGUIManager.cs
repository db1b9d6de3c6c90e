/*
 * Runs the end-of-round results panel as a small state machine. Show stores the survival mode and
 * two callbacks and enters slide_in. From then on, Update adds the frame time to the state timer
 * and calls the current state's update delegate. The panel slides in, rolls the score up one
 * projectile at a time through the Trophies object, then waits with its buttons live. Restart,
 * Home or Escape slides it out, and one second later LateDeactivate hides it and calls the
 * matching callback. The GUI stays locked from slide-in until the wait state begins. The best
 * score is loaded at slide-in and saved, with a leaderboard submit, on entering wait.
 */
using UnityEngine;

public class FinishGUIManager : MonoBehaviour
{
	public delegate void StateDelegate();
	
	/// <summary>
	/// The values double as indexes into m_stateDelegates, so their order must match the table
	/// built in Awake.
	/// </summary>
	private enum eState
	{
		none = 0,
		slide_in,
		scoreroll,
		wait,
		slide_out,
	}
	
	/// <summary>
	/// Sets how long slide_in lasts before the roll starts, and how long after slide-out starts
	/// LateDeactivate runs.
	/// </summary>
	private const float c_slideInOutTime = 1;
	/// <summary>
	/// Each point shown multiplies the interval by this factor: 0.2, 0.19, 0.1805 and so on.
	/// Because 0.2 × 0.95^41 ≈ 0.024, the interval reaches the 0.025 floor after 41 points.
	/// </summary>
	private const float c_rollTimerAccel = 0.95f;
	private const float c_rollTimerInit = 0.2f;
	private const float c_rollMinTimer = 0.025f;
	
	private static FinishGUIManager m_instance = null;
	public static FinishGUIManager INSTANCE
	{
		get { return m_instance; }
	}
	
	/// <summary>
	/// Holds pairs of delegates, with a state's init at index 2×state and its update at 2×state+1.
	/// </summary>
	private StateDelegate[] m_stateDelegates;
	private StateDelegate m_homeDelegate;
	private StateDelegate m_restartDelegate;
	
	private eState m_state;
	private float m_stateTimer;
	private float m_rollTimer;
	private float m_rollTime = c_rollTimerInit;
	private float m_waitTime;
	/// <summary>
	/// Loaded for the current mode at slide-in, raised during the roll to the count shown, and
	/// saved in InitWait.
	/// </summary>
	private int m_playerBest;
	private bool m_didBestRainbow = false;
	/// <summary>
	/// Chooses which stored best, leaderboard and analytics label are used.
	/// </summary>
	private eSurvival m_survival = eSurvival.none;
	/// <summary>
	/// Tells LateDeactivate which callback to run: true for home, false for restart.
	/// </summary>
	private bool m_pressedHome;
	
	private OTSpriteButton m_restartButton;
	private OTSpriteButton m_homeButton;
	private OTSpriteButton m_leaderboardsButton;
	private OTSpriteButton m_shareButton;
	private OTSpriteButton m_rateButton;
	
	private Trophies m_trophies;
	private Transform m_backShine;
	private Transform m_results;
	private OTText m_scoreVal;
	private OTText m_bestText;
	private OTText m_bestVal;
	
	/// <summary>
	/// Assigning a state resets the timer and runs that state's init at once, before the assignment
	/// returns.
	/// </summary>
	private eState State
	{
		get { return m_state; }
		set
		{
			m_state = value;
			m_stateTimer = 0;
			InitState.Invoke();
		}
	}
	
	private StateDelegate InitState
	{
		// For example, scoreroll (2) maps to index 4 for init and index 5 for update.
		get { return m_stateDelegates[(int)m_state * 2]; }
	}
	private StateDelegate UpdateState
	{
		get { return m_stateDelegates[(int)m_state * 2 + 1]; }
	}
	
	private void Awake()
	{
		// The order must follow eState. slide_out reuses UpdateNone because its exit is driven by
		// the Invoke timer, not by Update.
		m_stateDelegates = new StateDelegate[]
		{
			InitNone,
			UpdateNone,
			InitSlideIn,
			UpdateSlideIn,
			InitScoreRoll,
			UpdateScoreRoll,
			InitWait,
			UpdateWait,
			InitSlideOut,
			UpdateNone,
		};
		
		m_instance = this;
		// This must come after the table is built, because the setter reads the table to run
		// InitNone.
		State = eState.none;
	}
	
	private void Start()
	{
		m_trophies = GameObject.FindObjectOfType(typeof(Trophies)) as Trophies;
		
		m_results = transform.FindChild("Results");

		m_restartButton = m_results.FindChild("restart").GetComponent<OTSpriteButton>();
		m_restartButton.DelOnClick = OnRestart;
		
		m_homeButton = m_results.FindChild("home").GetComponent<OTSpriteButton>();
		m_homeButton.DelOnClick = OnHome;
		
		m_leaderboardsButton = m_results.FindChild("leaderboards").GetComponent<OTSpriteButton>();
		m_leaderboardsButton.DelOnClick = OnLeaderboards;
		
		m_shareButton = m_results.FindChild("share").GetComponent<OTSpriteButton>();
		m_shareButton.DelOnClick = OnShare;
		
		m_rateButton = m_results.FindChild("rate").GetComponent<OTSpriteButton>();
		m_rateButton.DelOnClick = OnRate;
		
		m_scoreVal = m_results.FindChild("ScoreVal").GetComponent<OTText>();
		m_bestVal = m_results.FindChild("BestVal").GetComponent<OTText>();
		m_bestText = m_results.FindChild("Best").GetComponent<OTText>();
		m_backShine = m_results.FindChild("BackTrophyShine");
		
		// Results stay hidden until InitSlideIn shows them.
		m_results.gameObject.SetActive(false);
	}
	
	private void Update()
	{
		m_stateTimer += OTCore.INSTANCE.Time.DeltaTime;
		UpdateState.Invoke();
	}
	
	private void LateUpdate()
	{
		// Escape acts as Home only in the wait state, while the GUI is unlocked and the results
		// are showing.
		if (Input.GetKeyDown(KeyCode.Escape) && OTCore.INSTANCE.GUI.IsGUILocked == false && m_state == eState.wait && m_results.gameObject.activeSelf == true)
		{
			Game.INSTANCE.Sounds.PlaySound (GUISounds.eGUISound.close);
			OnHome();
		}
	}
	
	
	private void InitNone(){}
	private void UpdateNone(){}
	
	private void InitSlideIn()
	{
		Game.INSTANCE.GameMusic.StopMusic();
		
		m_didBestRainbow = false;
		m_bestText.Text = "BEST";
		m_bestText.GetComponent<AutoRainbow>().SetActive(false, 1, 1);
		m_bestVal.GetComponent<AutoRainbow>().SetActive(false, 1, 1);
		
		// Only one of share and leaderboards is shown: share when a recording exists and the
		// recorder is enabled, leaderboards otherwise.
		m_shareButton.gameObject.SetActive(Game.INSTANCE.GameData.HasRecording.Value && OTCore.INSTANCE.Recorder.IsEnabled);
		m_leaderboardsButton.gameObject.SetActive(!Game.INSTANCE.GameData.HasRecording.Value || !OTCore.INSTANCE.Recorder.IsEnabled);
		
		SetResultsVisible(true);
		// The shine starts at zero scale and grows in InitWait.
		m_backShine.localScale = Vector3.zero;
		m_scoreVal.Text = "0";
		m_trophies.Init();
		
		// The stored best must be loaded before it is written to the label and compared during the
		// roll.
		LoadGameData();
		m_bestVal.Text = m_playerBest.ToString();
		
		// The GUI stays locked through the slide-in and the roll, and InitWait unlocks it.
		OTCore.INSTANCE.GUI.SetGUILocked(true, 0);
		
		// The buttons are greyed while locked, and InitWait turns them back to white.
		m_restartButton.SetColor(new Color(0.5f, 0.5f, 0.5f, 1.0f));
		m_homeButton.SetColor(new Color(0.5f, 0.5f, 0.5f, 1.0f));
		m_shareButton.SetColor(new Color(0.5f, 0.5f, 0.5f, 1.0f));
		m_leaderboardsButton.SetColor(new Color(0.5f, 0.5f, 0.5f, 1.0f));
		m_rateButton.SetColor(new Color(0.5f, 0.5f, 0.5f, 1.0f));
		
		ComputeAnalytics();
	}
	private void UpdateSlideIn()
	{
		// The roll starts on the first frame after more than one second of slide-in.
		if (m_stateTimer > c_slideInOutTime)
			State = eState.scoreroll;
	}
	
	private void InitScoreRoll()
	{
		m_rollTimer = 0;
		m_rollTime = c_rollTimerInit;
	}
	private void UpdateScoreRoll()
	{	
		//We don't want to skip the scoreboard if we got a new best
		if(m_playerBest > Game.INSTANCE.Player.TotalProjectilesEaten.Count)
		{
			//is the player trying to skip the animation and get to his score
			if(Input.touchCount > 0 || Input.GetMouseButtonDown(0))
			{
				//as soon as the player touches the screen, bring up all points immediately
				while(!m_trophies.IsDone())
				{
					// Shows every remaining projectile in one frame. A tap skips only when the
					// stored best exceeds the projectiles eaten. With a best of 30 and 12 eaten it
					// skips; with 40 eaten the roll plays out so the new best is seen.
					m_trophies.ShowProjectile();
				}
			}
		}
		
		// This fires once, on the first frame the rolled count passes the old best, and switches
		// the label to the rainbow NEW BEST.
		if (m_trophies.BumpCount > m_playerBest && m_didBestRainbow == false)
		{
			m_didBestRainbow = true;
			
			m_bestText.Text = "NEW BEST";
			m_bestText.GetComponent<AutoRainbow>().SetActive(true, 1, 1);
			m_bestVal.GetComponent<AutoRainbow>().SetActive(true, 1, 1);
		}

		// The best climbs along with the rolled count, so a new best ends equal to the final
		// score.
		m_playerBest = Mathf.Max(m_playerBest, m_trophies.BumpCount);
		
		m_scoreVal.Text = m_trophies.BumpCount.ToString();
		m_bestVal.Text = m_playerBest.ToString();
		
		if (m_waitTime > 0)
		{
			m_waitTime -= OTCore.INSTANCE.Time.DeltaTime;
			
			if (m_waitTime <= 0)
				m_waitTime = 0;
		}
		else
		{
			// Each time the accumulated time passes the current interval, one more projectile is
			// shown with a points sound, and the interval shrinks.
			m_rollTimer += OTCore.INSTANCE.Time.DeltaTime;
			
			if (m_rollTimer > m_rollTime && m_trophies.IsDone() == false)
			{
				Game.INSTANCE.Sounds.PlayPoints();
				m_rollTime = Mathf.Max(c_rollMinTimer, m_rollTime * c_rollTimerAccel);
				m_rollTimer = 0;
				
				m_trophies.ShowProjectile();
			}
			else if (m_trophies.IsDone())
			{
				// The done check runs only when no projectile is shown this frame. After a tap
				// skip, it runs in the same frame and moves straight to wait.
				m_trophies.End();
				State = eState.wait;
			}
		}
	}
	
	private void InitWait()
	{
		// The shine grows to 1.75 scale over one second behind the trophy that was reached.
		iTween.ScaleTo(m_backShine.gameObject, iTween.Hash("x", 1.75f, "y", 1.75f, "time", 1.0f, "easetype", iTween.EaseType.spring));
		
		m_backShine.localPosition = m_trophies.GetCurrentTrophyPosition();
		
		// Trophy indexes 0–8 cycle bronze, silver, gold; index 9 has its own cup sound. Bronze and
		// silver start ambient music, while gold and 9 start the shine sound that InitSlideOut
		// stops. Any other value plays nothing.
		switch (m_trophies.CurrentTrophy)
		{
			case 0: case 3: case 6:
				Game.INSTANCE.GameMusic.PlayAmbient();
				Game.INSTANCE.Sounds.PlaySound (GUISounds.eGUISound.winbronzecup);
				break;
			case 1: case 4: case 7:
				Game.INSTANCE.GameMusic.PlayAmbient();
				Game.INSTANCE.Sounds.PlaySound (GUISounds.eGUISound.winsilvercup);
				break;
			case 2: case 5: case 8:
				Game.INSTANCE.Sounds.PlayShine();
				Game.INSTANCE.Sounds.PlaySound (GUISounds.eGUISound.wingoldcup);
				break;
			case 9: Game.INSTANCE.Sounds.PlayShine(); Game.INSTANCE.Sounds.PlaySound (GUISounds.eGUISound.winsharkcup); break;
		}
		
		Game.INSTANCE.Player.Score.CheckAchievements();
		
		// m_playerBest already holds the larger of the loaded best and this round's count.
		SaveGameData();
		
		m_restartButton.SetColor(Color.white);
		m_homeButton.SetColor(Color.white);
		m_leaderboardsButton.SetColor(Color.white);
		m_shareButton.SetColor(Color.white);
		m_rateButton.SetColor(Color.white);

		// Unlocking here is what enables the buttons, Escape and the Fire1 restart.
		OTCore.INSTANCE.GUI.SetGUILocked(false, 0);
	}
	private void UpdateWait()
	{
		// In wait, a Fire1 press acts like the restart button.
		if (OTCore.INSTANCE.GUI.IsGUILocked == false && m_results.gameObject.activeSelf == true && Input.GetButtonDown("Fire1"))
		{
			OnRestart();
		}
	}
	
	private void InitSlideOut()
	{
		// Stops the shine sound started for gold and the index 9 cup.
		Game.INSTANCE.Sounds.StopShine();
		
		SetResultsVisible(false);
		// LateDeactivate runs after the same one second used for the slide-in.
		Invoke("LateDeactivate", c_slideInOutTime);
	}
	
	public void Show(StateDelegate homeDelegate, StateDelegate restartDelegate, eSurvival survival)
	{
		m_survival = survival;
		
		// Entering slide_in runs InitSlideIn before the callbacks below are stored. They are only
		// read later, in LateDeactivate.
		State = eState.slide_in;
		m_homeDelegate = homeDelegate;
		m_restartDelegate = restartDelegate;
	}
	
	private void SetResultsVisible(bool isVisible)
	{
		m_results.GetComponent<OTGUIScreenAlign>().IsActive = false;
		
		if (isVisible == true)
		{
			// Ads are shown with the panel and hidden again in LateDeactivate.
			OTCore.INSTANCE.Ads.State = OTAds.eState.Show;

			m_results.gameObject.SetActive(true);		
			// The panel drops one visible height below its current position, then tweens to its
			// aligned y over 0.75 s.
			m_results.transform.position += new Vector3(0, -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2, 0);
			iTween.MoveTo(m_results.gameObject, iTween.Hash("y", m_results.GetComponent<OTGUIScreenAlign>().GetFinalPosition().y, "time", 0.75f, "easetype", iTween.EaseType.easeOutExpo));
		}
		else
			iTween.MoveAdd(m_results.gameObject, iTween.Hash("y", -OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
	}
	
	private void OnRestart()
	{
		OTCore.INSTANCE.GUI.SetGUILocked(true, 1);
		OTCore.INSTANCE.Analytics.SendEvent("Finish Menu", "Button Click", "Restart");
		
		m_pressedHome = false;
		// Outside the wait state, a press only locks the GUI and records the choice; it does not
		// start the slide-out.
		if (m_state == eState.wait)
			State = eState.slide_out;
	}
	
	private void OnHome()
	{
		OTCore.INSTANCE.GUI.SetGUILocked(true, 1);
		OTCore.INSTANCE.Analytics.SendEvent("Finish Menu", "Button Click", "Home");
		
		m_pressedHome = true;
		if (m_state == eState.wait)
			State = eState.slide_out;
	}

	private void OnLeaderboards()
	{
		OTCore.INSTANCE.Leaderboard.Show();		
		OTCore.INSTANCE.Analytics.SendEvent("Finish Menu", "Button Click", "Leaderboards");
	}

	private void OnShare()
	{
		OTCore.INSTANCE.GUI.SetGUILocked(true, 1);
		OTCore.INSTANCE.Recorder.ShowSharingModal();
	}
	
	private void OnRate()
	{
		OTCore.INSTANCE.Rate.Rate(Constants.rateTitle, Constants.rateMessage, Constants.rateUrl, OnRateComplete);
		OTCore.INSTANCE.Analytics.SendEvent("Finish Menu", "Button Click", "Rate");
	}

	private void OnRateComplete(OTRate.eRateResult result)
	{
		// Any answer except Remind marks the rate prompt as seen.
		if(result != OTRate.eRateResult.Remind)
		{
			Game.INSTANCE.GameData.SawRate.Value = true;
		}
	}

	private void LateDeactivate()
	{	
		OTCore.INSTANCE.Ads.State = OTAds.eState.Hide;

		// Returning to none makes Update run the empty UpdateNone until Show is called again.
		State = eState.none;
		m_results.gameObject.SetActive(false);
		
		// At most one callback runs: home if Home was pressed, restart otherwise. A null callback
		// is skipped.
		if (m_pressedHome == true && m_homeDelegate != null)
			m_homeDelegate();
		if (m_pressedHome == false && m_restartDelegate != null)
			m_restartDelegate();
	}
	
	private void ComputeAnalytics()
	{
		// Reports mouth-open time as a rounded percentage of play time. For example, 12.5 s out of
		// 50 s gives 25.
		OTCore.INSTANCE.Analytics.SendEvent("Finish", "Mouth Open Percent", Mathf.Round(Game.INSTANCE.Player.TotalMouthOpenTime / Game.INSTANCE.Player.TotalPlayTime * 100).ToString());
		
		switch (m_survival)
		{
		// When the score is an integer, dividing and multiplying by 25 rounds it down to a
		// multiple of 25, so 137 is reported as 125.
		case eSurvival.classic: OTCore.INSTANCE.Analytics.SendEvent("Finish", "Survival Score", ((Game.INSTANCE.Player.Score.Score / 25) * 25).ToString()); break;
		case eSurvival.extreme: OTCore.INSTANCE.Analytics.SendEvent("Finish", "Extreme Survival Score", ((Game.INSTANCE.Player.Score.Score / 25) * 25).ToString()); break;
		case eSurvival.lightning: OTCore.INSTANCE.Analytics.SendEvent("Finish", "Lightning Survival Score", ((Game.INSTANCE.Player.Score.Score / 25) * 25).ToString()); break;
		default: Debug.LogError("Invalid survival mode!"); break;
		}
	}
	
	private void LoadGameData()
	{
		// An unknown mode only logs an error and leaves m_playerBest at its previous value.
		switch (m_survival)
		{
			case eSurvival.classic: m_playerBest = Game.INSTANCE.GameData.HighSurvivalScore.Value; break;
			case eSurvival.extreme: m_playerBest = Game.INSTANCE.GameData.HighExtremeSurvivalScore.Value; break;
			case eSurvival.lightning: m_playerBest = Game.INSTANCE.GameData.HighLightningSurvivalScore.Value; break;
			default: Debug.LogError("Invalid survival mode!"); break;
		}
	}
	private void SaveGameData()
	{
		switch (m_survival)
		{
			// Each mode writes its own stored best and submits it to its own leaderboard.
			case eSurvival.classic: Game.INSTANCE.GameData.HighSurvivalScore.Value = m_playerBest; OTCore.INSTANCE.Leaderboard.SubmitScore(Constants.LeaderboardSurvival, m_playerBest); break;
			case eSurvival.extreme: Game.INSTANCE.GameData.HighExtremeSurvivalScore.Value = m_playerBest; OTCore.INSTANCE.Leaderboard.SubmitScore(Constants.LeaderboardExtremeSurvival, m_playerBest); break;
			case eSurvival.lightning: Game.INSTANCE.GameData.HighLightningSurvivalScore.Value = m_playerBest; OTCore.INSTANCE.Leaderboard.SubmitScore(Constants.LeaderboardLightningSurvival, m_playerBest); break;
			default: Debug.LogError("Invalid survival type!"); break;
		}
		
		// Writes the updated values to storage.
		Game.INSTANCE.GameData.Save();
	}
}
