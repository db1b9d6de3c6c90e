/*
 * Shows end-of-mission results as a state machine ticked from Update: it slides in, reveals eaten
 * and then missed projectiles one by one, shows a critique for the score, waits for the player,
 * then slides out. The State setter resets the state timer and runs the new state's Init delegate;
 * Update adds OTCore delta time to that timer and runs the Update delegate. Show starts the
 * sequence and stores a delegate that LateDeactivate calls once the panel has slid away, after
 * which the cloned projectile icons are destroyed. Each wave keeps its best percentage in
 * GameData.
 */
using UnityEngine;

public class ResultsGUIManager : MonoBehaviour
{
	public delegate void StateDelegate();
	
	private static ResultsGUIManager m_instance = null;
	public static ResultsGUIManager INSTANCE
	{
		get { return m_instance; }
	}

	/// <summary>
	/// The order matters: each value indexes a pair of delegates in m_stateDelegates, and qty has
	/// no pair.
	/// </summary>
	enum eState
	{
		none,
		slide_in,
		results_anim,
		critique,
		wait,
		slide_out,
		qty
	}
	
	const float c_slideInOutTime = 1f;
	
	/// <summary>
	/// Default gap between result icons, and the row width beyond which that gap shrinks.
	/// </summary>
	const float c_alignSpacing = 0.2f;
	const float c_alignMaxSpacing = 1.7f;
	
	const float c_fruitShowTime = 0.25f;
	/// <summary>
	/// Pause after the last icon appears before moving to the critique.
	/// </summary>
	const float c_fruitEndTime = 1f;
		
	const float c_critiqueTime = 0.5f;

	/// <summary>
	/// Bounds of the reveal duration, scaled by the projectile count in UpdateResultsAnim.
	/// </summary>
	const float c_minResultTime = 1f;
	const float c_maxResultTime = 4f;

	/// <summary>
	/// Holds Init and then Update for each eState in declaration order, so state n uses entries 2n
	/// and 2n+1.
	/// </summary>
	StateDelegate[] m_stateDelegates;
	
	StateDelegate m_endDelegate;
	
	eState m_state;
	eState State
	{
		get { return m_state; }
		set
		{
			m_state = value;
			m_stateTimer = 0;
			InitState();
		}
	}
	
	StateDelegate InitState
	{
		// For example, results_anim is 2, which maps to entries 4 and 5: InitResultsAnim and
		// UpdateResultsAnim.
		get {return m_stateDelegates[(int)m_state*2];}
	}
	
	StateDelegate UpdateState
	{
		get {return m_stateDelegates[(int)m_state*2+1];}
	}
	
	ProjectileManager m_projectileManager;

	float m_stateTimer;
	
	int m_eatenShown;
	int m_missedShown;
	
	int m_eatenDestroyed;
	int m_missedDestroyed;
	
	float m_showTimer;
	float m_totalShowTimer;
	
	Transform m_results;
	Transform m_eatenPivot;
	Transform m_missedPivot;
	
	OTSpriteButton m_backButton;
	OTSpriteButton m_shareButton;
	
	OTText m_critique;
	OTText m_eaten;
	OTText m_missed;
	AutoRainbow m_critiqueRainbow;
	
	int m_lastEatenBump;
	int m_lastMissedBump;
	
	float m_eatenTimer;
	float m_missedTimer;
	
	void Awake()
	{
		// slide_out pairs InitSlideOut with UpdateNone, so leaving that state depends on the
		// Invoke that InitSlideOut schedules.
		m_stateDelegates = new StateDelegate[]
		{
			new StateDelegate(InitNone),
			new StateDelegate(UpdateNone),
			new StateDelegate(InitSlideIn),
			new StateDelegate(UpdateSlideIn),
			new StateDelegate(InitResultsAnim),
			new StateDelegate(UpdateResultsAnim),
			new StateDelegate(InitCritique),
			new StateDelegate(UpdateCritique),
			new StateDelegate(InitWait),
			new StateDelegate(UpdateWait),
			new StateDelegate(InitSlideOut),
			new StateDelegate(UpdateNone)
		};

		m_instance = this;
		
		// Set here so Update has a no-op delegate to call from the first frame.
		State = eState.none;
	}

	void Start ()
	{
		m_projectileManager = FindObjectOfType(typeof(ProjectileManager)) as ProjectileManager;
		
		m_results = transform.FindChild("Results");
		
		m_backButton = m_results.FindChild("back").GetComponent<OTSpriteButton>();
		m_backButton.DelOnClick = OnBack;
		m_shareButton = m_results.FindChild("share").GetComponent<OTSpriteButton>();
		m_shareButton.DelOnClick = OnShare;
		
		m_critique = m_results.FindChild("Critique").GetComponent<OTText>();
		m_eaten = m_results.FindChild("Eaten").GetComponent<OTText>();
		m_missed = m_results.FindChild("Missed").GetComponent<OTText>();
		
		m_eatenPivot = m_results.FindChild("EatenPivot");
		m_missedPivot = m_results.FindChild("MissedPivot");

		// Share stays hidden for forced missions or when the recorder is disabled; InitSlideIn
		// changes it again only when neither applies.
		if (Constants.ForcedMission != eMission.none || !OTCore.INSTANCE.Recorder.IsEnabled)
		{
			m_shareButton.gameObject.SetActive(false);
		}
		
		m_critiqueRainbow = m_critique.GetComponent<AutoRainbow>();

		m_results.gameObject.SetActive(false);
	}

	void Update ()
	{
		m_stateTimer += OTCore.INSTANCE.Time.DeltaTime;
		
		UpdateState();
	}
	
	void LateUpdate()
	{
		// The GUI stays locked from slide-in until InitWait, so Escape has no effect during the
		// animation.
		if (Input.GetKeyDown(KeyCode.Escape) && m_results.gameObject.activeSelf && !OTCore.INSTANCE.GUI.IsGUILocked)
		{
			Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.close);
			OnBack();
		}
	}
	
	public void Show(StateDelegate endDelegate)
	{
		State = eState.slide_in;
		m_endDelegate = endDelegate;
	}
	
	private void SetResultsVisible(bool isVisible)
	{
		if(isVisible)
		{
			OTCore.INSTANCE.Ads.State = OTAds.eState.Show;
			
			m_results.gameObject.SetActive(true);
			
			// Starts one screen height above (y = 2 × orthographic size) and eases down to y = 0.
			m_results.transform.position = new Vector3(m_results.transform.position.x, OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2, m_results.transform.position.z);
			iTween.MoveTo(m_results.gameObject, iTween.Hash(
				"y", 0f,
				"time", 0.75f,
				"easetype", iTween.EaseType.easeOutExpo));
		}
		else
		{
			iTween.MoveAdd(m_results.gameObject, iTween.Hash(
				"y", OTCameras.INSTANCE.GUICamera.camera.orthographicSize * 2,
				"time", 0.5f,
				"easetype", iTween.EaseType.easeInBack));
		}
	}
	
	private void OnBack()
	{
		OTCore.INSTANCE.GUI.SetGUILocked(true, 1f);
		// Back acts only in the wait state; in any other state it just locks the GUI for a second.
		if(State == eState.wait)
			State = eState.slide_out;
	}
	
	private void OnShare()
	{
		OTCore.INSTANCE.GUI.SetGUILocked(true, 1f);
		OTCore.INSTANCE.Recorder.ShowSharingModal();		
	}
	
	private void LateDeactivate()
	{
		State = eState.none;

		m_results.gameObject.SetActive(false);

		if(m_endDelegate != null)
		{
			m_endDelegate();
		}

		// Destroy takes effect at the end of the frame, so childCount and the child indices stay
		// stable during these loops.
		for(int i = 0; i < m_missedPivot.childCount; ++i)
		{
			Destroy(m_missedPivot.GetChild(i).gameObject);
		}
		
		for(int i = 0; i < m_eatenPivot.childCount; ++i)
		{
			Destroy(m_eatenPivot.GetChild(i).gameObject);
		}
	}
	
	private void AlignResults(Transform root, int destroyed)
	{
		Game.INSTANCE.Sounds.PlayPoints();
		
		float spacing = c_alignSpacing;
		// Example with 10 icons: 10 × 0.2 = 2.0, which is over 1.7, so the spacing becomes 0.17
		// and the row starts at x = -0.8. With 5 icons: lerp(0, -1.7, 0.8/1.7) is -0.8, halved to
		// -0.4, so the row runs from -0.4 to 0.4, centred.
		if(root.childCount*c_alignSpacing > c_alignMaxSpacing)
		{
			spacing = c_alignMaxSpacing/root.childCount;
			root.position = new Vector3(-0.8f, root.position.y, root.position.z);
		}
		else
		{
			root.position = new Vector3(Mathf.Lerp(0, -c_alignMaxSpacing, (root.childCount-1)*c_alignSpacing/c_alignMaxSpacing)/2, root.position.y, root.position.z);
		}
		
		for(int i = 0; i < root.childCount; ++i)
		{
			// Icons are named by their four-digit reveal index, and the oldest ones are destroyed
			// first, so the first surviving child is named destroyed and i + destroyed visits them
			// in order.
			root.FindChild((i+destroyed).ToString("D4")).position = root.transform.position + new Vector3(i*spacing, 0, 0);
		}
	}
	
	private void InitNone()
	{
		
	}
	
	private void UpdateNone()
	{
		
	}
	
	private void InitSlideIn()
	{
		Game.INSTANCE.GameMusic.StopMusic();
		
		SetResultsVisible(true);
		
		m_backButton.SetColor(new Color(0.5f, 0.5f, 0.5f, 1f));
		// Share is greyed out only where it can be used, and shown only if a recording exists.
		if (Constants.ForcedMission == eMission.none && OTCore.INSTANCE.Recorder.IsEnabled)
		{
			m_shareButton.SetColor(new Color(0.5f, 0.5f, 0.5f, 1f));
			m_shareButton.gameObject.SetActive(Game.INSTANCE.GameData.HasRecording.Value);
		}
		
		// The GUI stays locked through the animation until InitWait unlocks it.
		OTCore.INSTANCE.GUI.SetGUILocked(true, 0);
		
		m_critique.Text = string.Empty;
		m_critiqueRainbow.SetActive(false);
		m_critique.transform.GetChild(0).gameObject.SetActive(false);
		
		m_eaten.gameObject.SetActive(false);
		m_missed.gameObject.SetActive(false);
	}
	
	private void UpdateSlideIn()
	{
		if(m_stateTimer > c_slideInOutTime)
			State = eState.results_anim;
	}
	
	private void InitResultsAnim()
	{
		m_eatenShown = 0;
		m_missedShown = 0;
		
		m_eatenDestroyed = 0;
		m_missedDestroyed = 0;
		
		m_showTimer = 0;
		m_totalShowTimer = 0;
	}
	
	private void UpdateResultsAnim()
	{
		m_showTimer += OTCore.INSTANCE.Time.DeltaTime;
		m_totalShowTimer += OTCore.INSTANCE.Time.DeltaTime;
		
		int totalProjectiles = Game.INSTANCE.Player.ProjectilesEaten.Count + Game.INSTANCE.Player.ProjectilesMissed.Count;
		
		// Example: 20 projectiles gives lerp(1, 4, 20/50) = 2.2 seconds. Counts below 4 are
		// treated as 4, giving 1.24 seconds, and 50 or more gives 4 seconds.
		float adjustedMaxTime = Mathf.Lerp(c_minResultTime, c_maxResultTime, Mathf.Clamp(totalProjectiles, 4, 50) / 50f);
		float scaledTime = Mathf.Clamp01(m_totalShowTimer / adjustedMaxTime);
		
		// The squared time makes the reveal start slowly: with 20 projectiles halfway through,
		// 0.25 × 20 = 5 icons are shown. The loop can add several icons in one frame to catch up.
		int numToShow = (int)(totalProjectiles * (scaledTime*scaledTime));
		while(m_eatenShown + m_missedShown < numToShow)
		{		
			// All eaten projectiles are revealed before any missed ones.
			if(m_eatenShown < Game.INSTANCE.Player.ProjectilesEaten.Count)
			{
				m_eaten.gameObject.SetActive(true);
				
				GameObject projectileClone = m_projectileManager.CloneResultsProjectile(Game.INSTANCE.Player.ProjectilesEaten[m_eatenShown]);
				OTTransformBump bump = projectileClone.AddComponent<OTTransformBump>();
				bump.BumpDelta = Vector3.one*0.1f;
				bump.Bump();
				projectileClone.name = m_eatenShown.ToString("D4");
				projectileClone.transform.parent = m_eatenPivot;
				
				// A random rotation by a multiple of 90 degrees gives each icon some variety.
				int randomAngle = Random.Range(0, 4);
				projectileClone.transform.eulerAngles = new Vector3(0, 0, 90*randomAngle);
				// The rising sorting order draws later icons on top of earlier ones.
				projectileClone.renderer.sortingOrder = 1+m_eatenShown;
				
				++m_eatenShown;
				
				// Each row keeps at most 25 icons. The oldest icon is removed with
				// DestroyImmediate so that childCount and AlignResults already see the trimmed
				// row; a deferred Destroy would still count it.
				if(m_eatenPivot.childCount > 25)
				{
					DestroyImmediate(m_eatenPivot.FindChild(m_eatenDestroyed.ToString("D4")).gameObject);
					++m_eatenDestroyed;
				}
				
				AlignResults(m_eatenPivot, m_eatenDestroyed);
				
				// Reset on every reveal so that c_fruitEndTime counts from the last icon.
				m_stateTimer = 0;
			}
			else if(m_missedShown < Game.INSTANCE.Player.ProjectilesMissed.Count)
			{
				m_missed.gameObject.SetActive(true);
				
				GameObject projectileClone = m_projectileManager.CloneResultsProjectile(Game.INSTANCE.Player.ProjectilesMissed[m_missedShown]);
				OTTransformBump bump = projectileClone.AddComponent<OTTransformBump>();
				bump.BumpDelta = Vector3.one*0.1f;
				bump.Bump();
				projectileClone.name = m_missedShown.ToString("D4");
				projectileClone.transform.parent = m_missedPivot;

				int randomAngle = Random.Range(0, 4);
				projectileClone.transform.eulerAngles = new Vector3(0, 0, 90*randomAngle);
				
				projectileClone.renderer.sortingOrder = 1+m_missedShown;
				
				++m_missedShown;
				
				if(m_missedPivot.childCount > 25)
				{
					DestroyImmediate(m_missedPivot.FindChild(m_missedDestroyed.ToString("D4")).gameObject);
					++m_missedDestroyed;
				}
				
				AlignResults(m_missedPivot, m_missedDestroyed);
				
				m_stateTimer = 0;
			}

		}
		
		// When both lists are empty, this passes at once and the critique follows after 1 second.
		if(m_eatenShown >= Game.INSTANCE.Player.ProjectilesEaten.Count && m_missedShown >= Game.INSTANCE.Player.ProjectilesMissed.Count)
		{
			if(m_stateTimer > c_fruitEndTime)
				State = eState.critique;
		}
	}
	
	private void InitCritique()
	{		
		float speedBonus = 0f;
		float score = 0f;

		// With no misses the score is 1, and this also avoids dividing by zero when both lists are
		// empty, so an empty round rates as PERFECT.
		if(Game.INSTANCE.Player.ProjectilesMissed.Count == 0)
		{
			score = 1f;
		}
		else
		{
			score = (float)(Game.INSTANCE.Player.ProjectilesEaten.Count) / (Game.INSTANCE.Player.ProjectilesEaten.Count + Game.INSTANCE.Player.ProjectilesMissed.Count);
		} 
		
		// Thresholds: 1 is PERFECT, 0.85 or more is EXCELLENT, 0.6 or more is GREAT, exactly 0 is
		// OOPS, and anything else is GOOD.
		if(score >= 1)
		{
			m_critique.Text = "PERFECT";
			m_critique.transform.GetChild(0).gameObject.SetActive(true);
			
			speedBonus = 0.01f;
			m_critique.transform.position = new Vector3(0, -0.04f, 0);
			m_critiqueRainbow.SetActive(true);

			Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.levelcomplete);
		}
		else if(score >= 0.85f)
		{
			m_critique.Text = "EXCELLENT";
			m_critique.transform.position = new Vector3(0, -0.3f, 0);
			
			Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.wingoldcup);
		}
		else if(score >= 0.6f)
		{
			m_critique.Text = "GREAT";
			m_critique.transform.position = new Vector3(0, -0.3f, 0);
			
			Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.winsilvercup);
		}
		else if(score == 0)
		{
			m_critique.Text = "OOPS";
			m_critique.transform.position = new Vector3(0, -0.3f, 0);
			
			Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.thunder);
		}
		else
		{
			m_critique.Text = "GOOD";
			m_critique.transform.position = new Vector3(0, -0.3f, 0);

			Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.winbronzecup);
		}
		
		m_critique.GetComponent<OTTextWave>().UpdateWaveShader(0, speedBonus, 1f);
		
		int percentage = Mathf.RoundToInt(score*100);
		// Example: 199 of 200 is 0.995, which rounds to 100 but isn't perfect, so it is shown as
		// 99.
		if(percentage == 100 && score != 1)
			percentage = 99;
					
		// Only raises the stored percentage for this wave and never lowers it.
		Game.INSTANCE.GameData.SetMissionPercent(Game.INSTANCE.WaveNumber, Mathf.Max(percentage, Game.INSTANCE.GameData.GetMissionPercent(Game.INSTANCE.WaveNumber)));
		// The share text uses the stored best percentage, which may be higher than this round's.
		if(Game.INSTANCE.GameData.HasRecording.Value)
			OTCore.INSTANCE.Recorder.SetMetadata("body", "I finished the "+Game.INSTANCE.GetCurrentWave().Name+" mission with "+Game.INSTANCE.GameData.GetMissionPercent(Game.INSTANCE.WaveNumber)+"% ! http://game.example/get");
		
        Game.INSTANCE.Player.Score.CheckAchievements();
	}
	
	
	private void UpdateCritique()
	{
		if(m_stateTimer > c_critiqueTime)
		{
			State = eState.wait;
		}
	}
	
	private void InitWait()
	{
		// Buttons return to full colour and input is unlocked, so Back and Escape now work.
		m_backButton.SetColor(Color.white);
		
		if (Constants.ForcedMission == eMission.none)
		{
			m_shareButton.SetColor(Color.white);
		}
		
		OTCore.INSTANCE.GUI.SetGUILocked(false, 0);

		m_lastEatenBump = 0;		
		m_lastMissedBump = 0;		
		
		m_eatenTimer = 0;
		m_missedTimer = 0;
	}
	
	private void UpdateWait()
	{
		// Bumps one icon per row every 0.1 seconds, cycling through the row. After the last icon
		// the index wraps to 0, and the first icon bumps on the next frame because the timer was
		// not reset.
		m_eatenTimer += OTCore.INSTANCE.Time.DeltaTime;
		if(m_eatenTimer > 0.1f)
		{
			if(m_lastEatenBump < m_eatenPivot.childCount)
			{
				if(m_eatenPivot.childCount > 0)
				{
					m_eatenPivot.GetChild(m_lastEatenBump).GetComponent<OTTransformBump>().Bump();
					m_eatenTimer = 0;
					m_lastEatenBump++;
				}
			}
			else
			{
				m_lastEatenBump = 0;
			}
		}

		m_missedTimer += OTCore.INSTANCE.Time.DeltaTime;
		if(m_missedTimer > 0.1f)
		{
			if(m_lastMissedBump < m_missedPivot.childCount)
			{
				if(m_missedPivot.childCount > 0)
				{
					m_missedPivot.GetChild(m_lastMissedBump).GetComponent<OTTransformBump>().Bump();
					m_missedTimer = 0;
					m_lastMissedBump++;
				}
			}
			else
			{
				m_lastMissedBump = 0;
			}
		}
	}
		
	private void InitSlideOut()
	{
		// The slide-up takes 0.5 seconds; LateDeactivate runs after 1 second to reset the state
		// and call the end delegate.
		SetResultsVisible(false);

		Invoke("LateDeactivate", c_slideInOutTime);
	}
}
