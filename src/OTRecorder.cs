/*
 * Default recorder service in which every virtual member does nothing and IsEnabled and
 * HasRecording return false. The protected m_state starts at none and is not changed here.
 */
using UnityEngine;
public class OTRecorder : MonoBehaviour {

	protected enum eRecorderState
	{
		none,
		ready,
		recording,
		paused,
		stopped
	};
	
	protected eRecorderState m_state = eRecorderState.none;

	public virtual bool IsEnabled
	{
		get
		{
			return false;
		}
	}

	public virtual void ShowSharingModal()
	{}

	public virtual void SetMetadata(string name, object obj)
	{}

	public virtual bool HasRecording()
	{
		return false;
	}

	public virtual void StartRecording()
	{}

	public virtual void PauseRecording()
	{}

	public virtual void ResumeRecording()
	{}

	public virtual void StopRecording()
	{}
}
