/*
 * Shows a one-button popup titled with Constants.ForcedMissionTitle; pressing the button starts
 * Constants.ForcedMission through Game and shrinks the popup away. m_isShowing turns repeated Show
 * calls into no-ops until Deactivate runs 0.25 seconds after Hide, which also hides Results and
 * unlocks the GUI.
 */
using UnityEngine;

public class OneButtonGUIManager : MonoBehaviour
{
	public delegate void StateDelegate();
	
	private static OneButtonGUIManager m_instance = null;
	public static OneButtonGUIManager INSTANCE
	{
		get { return m_instance; }
	}
	
	private bool m_isShowing;
	public bool IsShowing
	{
		get { return m_isShowing; }
	}
	
	private Transform m_results;

	void Awake ()
	{
		m_instance = this;

		m_results = transform.FindChild("Results");
		m_results.FindChild("button").GetComponent<OTSpriteButton>().DelOnClick = Button;
		
		m_results.gameObject.SetActive(false);
	}

	public void Show()
	{
		if(m_isShowing)
			return;
		m_isShowing = true;
		
		Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.winsharkcup);
		
		OTCore.INSTANCE.GUI.SetGUILocked(true, 0.5f);
		
		// Scale starts at zero so the spring tween pops the popup in over 0.25 seconds, while the
		// 0.5 second lock holds off input.
		transform.localScale = Vector3.zero;
		iTween.ScaleTo(gameObject, iTween.Hash(
			"x", 1f, "y", 1f, "z", 1f,
			"time", 0.25f, 
			"easetype", iTween.EaseType.spring)
			);
		
		m_results.gameObject.SetActive(true);
		m_results.FindChild("Title").GetComponent<OTText>().Text = Constants.ForcedMissionTitle;
	}
	
	private void Hide()
	{
		OTCore.INSTANCE.GUI.SetGUILocked(true, 0.5f);
		
		iTween.ScaleTo(gameObject, iTween.Hash(
			"x", 0f, "y", 0f,
			"time", 0.25f,
			"easetype", iTween.EaseType.easeInBack));
		// Timed to match the 0.25 second shrink, so IsShowing stays true until the popup is fully
		// gone.
		Invoke("Deactivate", 0.25f);
	}
	
	private void Button()
	{
		Game.INSTANCE.OnMissionStart(Constants.ForcedMission);
		Hide();
	}
	
	private void Deactivate()
	{
		m_isShowing = false;
		
		m_results.gameObject.SetActive(false);
		
		OTCore.INSTANCE.GUI.SetGUILocked(false, 0);
	}
}
