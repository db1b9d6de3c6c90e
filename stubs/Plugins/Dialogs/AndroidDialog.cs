// Stand-in for the native dialogs plugin: an Android yes/no dialog.
public class AndroidDialog : BaseDialog
{
	// The same event as BaseDialog.COMPLETE_ACTION.
	public const string COMPLETE = COMPLETE_ACTION;

	public static AndroidDialog Create(string title, string message)
	{
		return Show<AndroidDialog>(title);
	}
}
