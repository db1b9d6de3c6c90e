// Stand-in for the native dialogs plugin: the iOS rate-us popup.
public class IOSRateUsPopUp : BaseDialog
{
	public static IOSRateUsPopUp Create(string title, string message)
	{
		return Show<IOSRateUsPopUp>(title);
	}
}
