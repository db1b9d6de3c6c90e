// Stand-in for the Google Play services plugin: the sign-in state.
public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTED
}
