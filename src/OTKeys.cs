/// <summary>
/// Store keys. Fill in your own; none ships with the scripts.
/// </summary>
public class OTKeys
{
	public static string AndroidLicenseKey			= "YOUR_ANDROID_LICENSE_KEY";
}
