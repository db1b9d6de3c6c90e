using UnityEngine;

/// <summary>
/// Manages the GUI accessibility during the MainGame state.
/// </summary>
public class GameGUIManager : MonoBehaviour
{
	private static GameGUIManager m_instance = null;
	public static GameGUIManager INSTANCE {get { return m_instance; }}

	public OTText m_score;
	public OTText m_wave;
	public OTSpriteButton m_pauseBtn;

	/// <summary>
	/// Reference to score text object
	/// </summary>
	public OTText ScoreText {get{return m_score;} set{m_score = value;}}

	/// <summary>
	/// Reference to wave text object
	/// </summary>
	public OTText WaveText {get{return m_wave;} set{m_wave = value;}}

	/// <summary>
	/// Reference to pause button script
	/// </summary>
	public OTSpriteButton PauseButton {get{return m_pauseBtn;} set{m_pauseBtn = value;}}

	/// <summary>
	/// Registers this instance and hides the GUI.
	/// </summary>
	private void Awake() 
	{
		// Only the most recently awakened manager is kept; an earlier one is overwritten.
		m_instance = this;
		// Hidden from Awake on, so the score, wave and pause button need SetUIVisible(true) to
		// appear; all three references must be assigned or this throws.
		SetUIVisible(false);
	}

	/// <summary>
	/// Sets the GUI visibility
	/// </summary>
	public void SetUIVisible(bool isVisible)
	{
		m_score.gameObject.SetActive(isVisible);
		m_wave.gameObject.SetActive(isVisible);
		m_pauseBtn.gameObject.SetActive(isVisible);
	}
}
