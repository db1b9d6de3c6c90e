// Stand-in for the native dialogs plugin: an iOS dialog's answer (sent as a boxed int in CEvent.data).
public enum IOSDialogResult
{
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4
}
