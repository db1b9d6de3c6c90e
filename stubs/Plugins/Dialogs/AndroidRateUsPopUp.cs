// Stand-in for the native dialogs plugin: the Android rate-us popup; answered RATED it opens its store address.
using UnityEngine;

public class AndroidRateUsPopUp : BaseDialog
{
	private string m_url;

	public static AndroidRateUsPopUp Create(string title, string message, string url)
	{
		AndroidRateUsPopUp popup = Show<AndroidRateUsPopUp>(title);
		popup.m_url = url;
		return popup;
	}

	protected override void OnAnswer(int result)
	{
		if (result == (int)AndroidDialogResult.RATED)
		{
			Application.OpenURL(m_url);
		}
	}
}
