/*
 * Base class for an app-rating dialog. Rate only stores the close callback; a subclass shows the
 * dialog and calls the stored callback with Yes, No or Remind. The base class never calls it.
 */
using UnityEngine;

/*
 * OTRate
 *
 * Allows the user to rate your app on a dialogue.
 *
 */
public class OTRate : MonoBehaviour 
{

	//-----------------------------------------------------------------------------------------------
	public enum eRateResult
	{
		Yes,
		No,
		Remind,
	};
	public delegate void RateDelegate(eRateResult result);
	protected RateDelegate m_onRateClose;

	//-----------------------------------------------------------------------------------------------
	public virtual void Rate(string title, string message, string url, RateDelegate onRateClose)
	{
		// Each call replaces the previous callback, so only the latest caller is told the result.
		m_onRateClose = onRateClose;
	}
}
