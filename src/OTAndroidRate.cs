/*
 * Shows the Android rate-us popup and maps its result onto the eRateResult callback stored in
 * m_onRateClose.
 */
using UnityEngine;
using UnionAssets.FLE;

public class OTAndroidRate : OTRate 
{
	public override void Rate(string title, string message, string url, RateDelegate onRateClose)
	{
		OTCore.INSTANCE.GUI.SetGUILocked(true, 2.0f);

		m_onRateClose = onRateClose;
		AndroidRateUsPopUp popup = AndroidRateUsPopUp.Create(title, message, url);
		popup.addEventListener (BaseDialog.COMPLETE_ACTION, OnRatePopUpClose);
	}

	private void OnRatePopUpClose(CEvent e) 
	{
		AndroidRateUsPopUp popup = e.dispatcher as AndroidRateUsPopUp;
		// The handler removes itself from the dispatching popup, so each popup reports at most
		// once.
		popup.removeEventListener (BaseDialog.COMPLETE_ACTION, OnRatePopUpClose);
		
		if (m_onRateClose != null)
		{
			// e.data holds the dialog result as an int; values outside the listed cases call
			// nothing.
			switch((AndroidDialogResult)((int)e.data))
			{
				case AndroidDialogResult.NO:
				case AndroidDialogResult.DECLINED:
				case AndroidDialogResult.CLOSED:
					m_onRateClose(eRateResult.No);
					break;
					
				case AndroidDialogResult.YES:
				case AndroidDialogResult.RATED:
					m_onRateClose(eRateResult.Yes);
					break;
					
				case AndroidDialogResult.REMIND:
					m_onRateClose(eRateResult.Remind);
					break;
			}
		}
	}
}
