// Stand-in for the native dialogs plugin: an Android dialog's answer (sent as a boxed int in CEvent.data).
public enum AndroidDialogResult
{
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4,
	CLOSED = 5,
	POSITIVE = 6
}
