/*
 * Base analytics interface. The base class keeps only a stored opt-in flag, reports itself as not
 * enabled, and sends nothing; a back-end subclass supplies the real work.
 */
using UnityEngine;

/*
 * OTAnalytics
 *
 *  Interface for sessions and event analytics.  Override with
 *    appropriate backend 
 *
 */
public class OTAnalytics : MonoBehaviour 
{
	public const string HAS_ANALYTICS_PREF = "HasAnalytics";

	//-----------------------------------------------------------------------------------------------
	public bool HasAnalytics
	{
		// The stored value defaults to 1, so analytics count as on until the value is set to
		// false.
		get { return PlayerPrefs.GetInt(HAS_ANALYTICS_PREF, 1) == 1; }
		set { PlayerPrefs.SetInt(HAS_ANALYTICS_PREF, value ? 1 : 0); }
	}

    //-----------------------------------------------------------------------------------------------
    public virtual bool IsEnabled()
    {
        // The opt-in flag above does not change this result in the base class.
        return false;
    }

	//-----------------------------------------------------------------------------------------------
	public virtual void SendEvent(string category, string action, string label)
	{
		// do nothing
	}

    //-----------------------------------------------------------------------------------------------
    public virtual void StopSession()
    {
		// do nothing
    }
}
