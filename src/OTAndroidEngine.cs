/*
 * Connects to Google Play during Awake on Android. The connection's connected and disconnected
 * events become OnPlayerConnect(true) and OnPlayerConnect(false), and IsPlayerConnected reads the
 * connection state directly.
 */
using UnityEngine;

public class OTAndroidEngine : OTEngine 
{
	protected override void Awake()
	{
		// Listeners are added before Init calls connect, so a connection event is still heard if
		// connect reports at once.
		GooglePlayConnection.instance.addEventListener(GooglePlayConnection.PLAYER_CONNECTED, OnPlayerConnected);
		GooglePlayConnection.instance.addEventListener(GooglePlayConnection.PLAYER_DISCONNECTED, OnPlayerDisconnected);

		Init();
	}

	private void OnDestroy()
	{
		if (!GooglePlayConnection.IsDestroyed)
		{
			GooglePlayConnection.instance.removeEventListener(GooglePlayConnection.PLAYER_CONNECTED, OnPlayerConnected);
			GooglePlayConnection.instance.removeEventListener(GooglePlayConnection.PLAYER_DISCONNECTED, OnPlayerDisconnected);
		}
	}

	public override  void Init()
	{
		GooglePlayConnection.instance.connect();
	}

	public override void Disconnect()
	{
		GooglePlayConnection.instance.disconnect();
	}

	public override bool IsPlayerConnected()
	{
		return GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED;
	}

	private void OnPlayerConnected()
	{
		if (OnPlayerConnect != null)
		{
			OnPlayerConnect(true);
		}
	}

	private void OnPlayerDisconnected()
	{
		if (OnPlayerConnect != null)
		{
			OnPlayerConnect(false);
		}
	}
}
