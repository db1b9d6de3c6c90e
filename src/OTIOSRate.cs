/*
 * Shows the iOS rate-us popup, locking the GUI for two seconds, and forwards the closed popup's
 * result to m_onRateClose as an eRateResult.
 */
using UnityEngine;
using UnionAssets.FLE;

public class OTIOSRate : OTRate 
{
	public override void Rate(string title, string message, string url, RateDelegate onRateClose)
	{
		OTCore.INSTANCE.GUI.SetGUILocked(true, 2.0f);

		m_onRateClose = onRateClose;
		IOSRateUsPopUp popup = IOSRateUsPopUp.Create(title, message);
		popup.addEventListener (BaseDialog.COMPLETE_ACTION, OnRatePopUpClose);
	}

	private void OnRatePopUpClose(CEvent e) 
	{
		IOSRateUsPopUp popup = e.dispatcher as IOSRateUsPopUp;
		popup.removeEventListener (BaseDialog.COMPLETE_ACTION, OnRatePopUpClose);
		
		
		// NO and DECLINED map to No, YES and RATED map to Yes, and REMIND maps to Remind. Other
		// values, or a null callback, produce no call, though the listener is still removed.
		switch((IOSDialogResult)((int)e.data))
		{
			case IOSDialogResult.NO:
			case IOSDialogResult.DECLINED:
				if (m_onRateClose != null)
				{
					m_onRateClose(eRateResult.No);
				}
				break;
				
			case IOSDialogResult.YES:
			case IOSDialogResult.RATED:
				if (m_onRateClose != null)
				{
					m_onRateClose(eRateResult.Yes);
				}
				break;
				
			case IOSDialogResult.REMIND:
				if (m_onRateClose != null)
				{
					m_onRateClose(eRateResult.Remind);
				}
				break;
		}
	}
}
