// Stand-in for the Google Play services plugin: sign-in, which connects when asked and disconnects when asked.
public class GooglePlayConnection : PluginSingleton<GooglePlayConnection>
{
	public const string PLAYER_CONNECTED = "player_connected";
	public const string PLAYER_DISCONNECTED = "player_disconnected";

	private GPConnectionState m_state = GPConnectionState.STATE_DISCONNECTED;

	// The state of the current service; disconnected while there is none.
	public static GPConnectionState state
	{
		get { return Existing == null ? GPConnectionState.STATE_DISCONNECTED : Existing.m_state; }
	}

	// Connects and sends PLAYER_CONNECTED (no data) at once; nothing happens when already connected.
	public void connect()
	{
		if (m_state == GPConnectionState.STATE_CONNECTED)
		{
			return;
		}
		m_state = GPConnectionState.STATE_CONNECTED;
		UnityEngine.Debug.Log("Google Play sign-in: connected");
		dispatchEvent(PLAYER_CONNECTED);
	}

	// Disconnects and sends PLAYER_DISCONNECTED (no data) at once; nothing happens when not connected.
	public void disconnect()
	{
		if (m_state != GPConnectionState.STATE_CONNECTED)
		{
			return;
		}
		m_state = GPConnectionState.STATE_DISCONNECTED;
		UnityEngine.Debug.Log("Google Play sign-in: disconnected");
		dispatchEvent(PLAYER_DISCONNECTED);
	}
}
