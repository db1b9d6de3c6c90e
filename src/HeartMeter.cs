/*
 * Draws six heart icons side by side, each worth two points of a hunger value of 12, and switches
 * each heart between its full, half and empty children. Start clones the hearts and caches their
 * children and shakers. UpdateHungerGUI then maps the value onto states through SetHungerState,
 * which only touches and shakes a heart whose state changed. SetVisible reuses the stored states,
 * so it must run after Start.
 */
using UnityEngine;

public class HeartMeter : MonoBehaviour 
{
private const float c_shakeDelta = 0.02f;
private const float c_shakeTime = 0.5f;
private const int c_totalHunger = 12;

	private enum eHungerState {empty, half, full}

	/// <summary>
	/// World-space step between hearts: heart i sits at this object's position plus 0.18 * i on x.
	/// </summary>
	private Vector3 c_lettuceSpacing = new Vector3(0.18f, 0, 0);

	private int m_hunger = c_totalHunger;

	GameObject[] m_arHungerIcons = new GameObject[6];
	GameObject[] m_arFullIcons = new GameObject[6];
	GameObject[] m_arHalfIcons = new GameObject[6];
	GameObject[] m_arEmptyIcons = new GameObject[6];
	OTTransformShake[] m_arShakes = new OTTransformShake[6];
	/// <summary>
	/// Entries default to empty, the enum's first value, so a heart first set to empty is neither
	/// shaken nor toggled and keeps its prefab look.
	/// </summary>
	eHungerState[] m_arHungerStates = new eHungerState[6];

	void Start () 
	{
		for (int i = 0; i < m_arHungerIcons.Length; i++)
		{
			m_arHungerIcons[i] = Instantiate(Resources.Load("Prefabs/Heart")) as GameObject;
			m_arHungerIcons[i].transform.position = transform.position + c_lettuceSpacing * i;
			m_arFullIcons[i] = m_arHungerIcons[i].transform.FindChild("full").gameObject;
			m_arHalfIcons[i] = m_arHungerIcons[i].transform.FindChild("half").gameObject;
			m_arEmptyIcons[i] = m_arHungerIcons[i].transform.FindChild("empty").gameObject;
			m_arShakes[i] = m_arHungerIcons[i].GetComponent<OTTransformShake>();
			m_arShakes[i].ShakeDelta = new Vector3(c_shakeDelta, c_shakeDelta, 0f);
		}

		UpdateHungerGUI();
	}

	/// <summary>
	/// The hearts are not parented to this object, so they are destroyed here.
	/// </summary>
	void OnDestroy()
	{
		for (int i = 0; i < m_arHungerIcons.Length; i++)
		{
			m_arFullIcons[i] = null;
			m_arHalfIcons[i] = null;
			m_arEmptyIcons[i] = null;
			Destroy( m_arHungerIcons[i]);
		}
	}

	void Update () 
	{
	}

	public void SetVisible(bool isVisible)
	{
		for (int i = 0; i < m_arHungerIcons.Length; i++)
		{
			m_arFullIcons[i].SetActive( isVisible && m_arHungerStates[i] == eHungerState.full);
			m_arHalfIcons[i].SetActive( isVisible && m_arHungerStates[i] == eHungerState.half);
			m_arEmptyIcons[i].SetActive( isVisible && m_arHungerStates[i] == eHungerState.empty);
		}
	}

	private void UpdateHungerGUI()
	{
		// Heart i needs 2*(i+1) points to be full and one less to be half; with 7 points hearts
		// 0-2 are full, heart 3 is half and hearts 4-5 are empty.
		for (int i = 0; i < m_arFullIcons.Length; i++)
		{
			if (m_hunger >= (i+1) *2)
			{
				SetHungerState(i, eHungerState.full);
			}
			else if (m_hunger >= ((i+1)*2)-1)
			{
				SetHungerState(i, eHungerState.half);
			}
			else
			{
				SetHungerState(i, eHungerState.empty);
			}
		}
	}

	private void SetHungerState(int iconIndex, eHungerState hunger)
	{
		if (m_arHungerStates[iconIndex] != hunger)
		{
			m_arShakes[iconIndex].Shake();
			m_arFullIcons[iconIndex].SetActive(hunger == eHungerState.full);
			m_arHalfIcons[iconIndex].SetActive(hunger == eHungerState.half);
			m_arEmptyIcons[iconIndex].SetActive(hunger == eHungerState.empty);
			m_arHungerStates[iconIndex] = hunger;
		}
	}
}
