using UnityEngine;

/*
 * OTAchievement
 *
 * Presents the Applications Achievements UI.  There must be an Achievement database set up in your application.
 *
 */
public class OTAchievement : MonoBehaviour 
{
	//-----------------------------------------------------------------------------------------------
    public virtual void Show()
    {
        // The base versions only post a debug message. Platform subclasses override Show and
        // ReportAchievement.
        OTDebugMessage.ShowMessage("Achievement Show", Mathf.Infinity);
    }

	//-----------------------------------------------------------------------------------------------
	public virtual void ReportAchievement(string achievementName)
	{
        OTDebugMessage.ShowMessage("ReportAchievement:" + achievementName, Mathf.Infinity);
	}
}
