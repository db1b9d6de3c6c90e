/*
 * Base class for a game back-end: achievements, leaderboards and multiplayer connection. Awake
 * calls the virtual Init, so a subclass's setup runs when the object wakes. The base class reports
 * the player as always connected and never raises OnPlayerConnect itself.
 */
using UnityEngine;

/*
 * OTEngine
 * 
 * Interface to hook to backend engine.  Includes Achievements, Leaderboards, and multiplayer.
 * 
 */
public class OTEngine : MonoBehaviour
{
	//-----------------------------------------------------------------------------------------------
	public delegate void PlayerConnectDelegate(bool isConnected);

    //-----------------------------------------------------------------------------------------------
    public PlayerConnectDelegate OnPlayerConnect;

	//-----------------------------------------------------------------------------------------------
	protected virtual void Awake()
    {
        // A subclass that overrides Awake must call the base Awake, or Init will not run.
        Init();
	}

	//-----------------------------------------------------------------------------------------------
	public virtual void Init()
    {
	}

	//-----------------------------------------------------------------------------------------------
	public virtual void Disconnect()
    {
	}

    //-----------------------------------------------------------------------------------------------
    public virtual bool IsPlayerConnected()
    {
        // Code that checks the connection gets true until a back-end subclass overrides this.
        return true;
    }
}
