using UnityEngine;

public class IAPMessageGUIManager : MonoBehaviour
{
	private bool m_isShowing = false;

	private Transform m_pivot;

	public bool IsShowing{get{return m_isShowing;}}
	
	/// <summary>
	/// Sets delegates to prefab buttons and hides the popup.
	/// </summary>
	private void Start() 
	{
		m_pivot = transform.FindChild("Pivot");

		OTSpriteButton backBtn = m_pivot.FindChild("BackButton").GetComponent<OTSpriteButton>();
		backBtn.DelOnClick = OnBack;
		backBtn.CanBeDisabled = false;
		Transform buyTransform = m_pivot.FindChild("BuyButton");
		if (buyTransform != null)
		{
			OTSpriteButton buyBtn = buyTransform.GetComponent<OTSpriteButton>();
			buyBtn.DelOnClick = OnBuy;
			buyBtn.CanBeDisabled = false;
		}
		
		m_pivot.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Reacts to user input (touch, key or mouse).
	/// </summary>
	private void LateUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && m_isShowing)
		{
			Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.close);
			OnBack();
		}
	}
	
	/// <summary>
	/// Raises the okay event.
	/// </summary>
	private void OnBuy()
	{
		if (m_isShowing == false)
		{
			return;
		}
		// Input stays locked while the popup closes and until the purchase starts one second
		// later.
		OTCore.INSTANCE.GUI.SetGUILocked(true, 4f);
		OnBack();
		// The purchase is delayed by one second so the 0.25 s close tween runs first.
		Invoke("LateBuy", 1f);
	}

	/// <summary>
	/// Starts the purchase.
	/// </summary>
	private void LateBuy()
	{
		OTCore.INSTANCE.IAP.Purchase(Constants.IAP_skincthulhu);
	}
	
	/// <summary>
	/// Raises the back event.
	/// </summary>
	private void OnBack()
	{
		// Guards against a second close from Escape, Back and Buy while already closing.
		if (m_isShowing == false)
		{
			return;
		}

		m_isShowing = false;
		m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;
		iTween.ScaleTo(gameObject, iTween.Hash( "x", 0f, "y", 0f, "time", 0.25f, "easetype", iTween.EaseType.easeInBack));
		// Hide runs well after the 0.25 s shrink, so the pivot is deactivated only once the popup
		// has finished shrinking.
		Invoke("Hide", 0.75f);
	}
	
	/// <summary>
	/// Hides this GUIScreen.
	/// </summary>
	private void Hide()
	{
		m_pivot.gameObject.SetActive(false);
		OTCore.INSTANCE.GUI.SetDisplayingMsg(false);
	}

	/// <summary>
	/// Marks this GUIScreen as showing.
	/// </summary>
	private void LateShowing()
	{
		m_isShowing = true;
	}
	
	/// <summary>
	/// Shows this GUIScreen.
	/// </summary>
	public void Show()
	{
		// Stays marked as not showing for 0.5 s, so Back, Buy and Escape do nothing during the
		// opening tween; this matches the 0.5 s lock.
		Invoke("LateShowing", 0.5f);
		OTCore.INSTANCE.GUI.SetDisplayingMsg(true);
		OTCore.INSTANCE.GUI.SetGUILocked(true, 0.5f);
		Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.click);
		m_pivot.gameObject.SetActive(true);
		m_pivot.GetComponent<OTGUIScreenAlign>().IsActive = false;
		
		// Scaled to zero first so the spring tween grows the popup from nothing.
		transform.localScale = Vector3.zero;
		iTween.ScaleTo(gameObject, iTween.Hash( "x", 1f, "y", 1f, "z", 1f, "time", 0.25f, "easetype", iTween.EaseType.spring));
	}
}
