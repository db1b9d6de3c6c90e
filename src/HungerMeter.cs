/*
 * Shows a food icon followed by a row of pills: every filled pill takes one colour chosen from how
 * full the meter is, and each unfilled slot shows a neutral pill. Awake caches the five template
 * children and the icon's shaker. Init must run next to clone the templates once per slot, hide
 * the templates and shift the row. SetHunger then switches each slot's clones on or off.
 */
using UnityEngine;

public class HungerMeter : MonoBehaviour 
{
private const float c_shakeDelta = 0.01f;
	private int m_totalHunger;
	private int m_hunger;
	private Vector3 m_offset = new Vector3(0.16f, 0f, 0f);
	private Vector3 m_spacing = new Vector3(0.05f, 0f, 0f);
	
	private Transform m_G;
	private Transform m_N;
	private Transform m_O;
	private Transform m_R;
	private Transform m_Y;
	
	private GameObject[] m_pillsG;
	private GameObject[] m_pillsN;
	private GameObject[] m_pillsO;
	private GameObject[] m_pillsR;
	private GameObject[] m_pillsY;

	private float m_totalWidth = 0;
	private OTTransformShake m_shake;

	void Awake()
	{
		m_G = transform.FindChild("G");
		m_N = transform.FindChild("N");
		m_O = transform.FindChild("O");
		m_R = transform.FindChild("R");
		m_Y = transform.FindChild("Y");
		
		Transform foodicon = transform.FindChild("FoodIcon");
		m_shake = foodicon.GetComponent<OTTransformShake>();
		m_shake.ShakeDelta = new Vector3(c_shakeDelta, c_shakeDelta, 0);
		// Total width starts at the icon's width; Init adds each pill's width plus the gap.
		m_totalWidth += foodicon.renderer.bounds.extents.x * 2;
	}

	public void Init(int totalHunger)
	{
		m_totalHunger = totalHunger;
		m_pillsG = new GameObject[m_totalHunger];
		m_pillsN = new GameObject[m_totalHunger];
		m_pillsO = new GameObject[m_totalHunger];
		m_pillsR = new GameObject[m_totalHunger];
		m_pillsY = new GameObject[m_totalHunger];
		
		for(int i = 0; i < m_totalHunger; i++)
		{
			m_pillsG[i] = Instantiate(m_G.gameObject) as GameObject;
			m_pillsN[i] = Instantiate(m_N.gameObject) as GameObject;
			m_pillsO[i] = Instantiate(m_O.gameObject) as GameObject;
			m_pillsR[i] = Instantiate(m_R.gameObject) as GameObject;
			m_pillsY[i] = Instantiate(m_Y.gameObject) as GameObject;
			
			m_pillsG[i].transform.parent = transform;
			m_pillsN[i].transform.parent = transform;
			m_pillsO[i].transform.parent = transform;
			m_pillsR[i].transform.parent = transform;
			m_pillsY[i].transform.parent = transform;
			
			m_pillsG[i].transform.localPosition = m_offset + i * m_spacing;
			m_pillsN[i].transform.localPosition = m_offset + i * m_spacing;
			m_pillsO[i].transform.localPosition = m_offset + i * m_spacing;
			m_pillsR[i].transform.localPosition = m_offset + i * m_spacing;
			m_pillsY[i].transform.localPosition = m_offset + i * m_spacing;
			
			m_totalWidth += m_pillsG[i].renderer.bounds.extents.x * 2 + m_spacing.x;
		}
		
		m_G.gameObject.SetActive(false);
		m_N.gameObject.SetActive(false);
		m_O.gameObject.SetActive(false);
		m_R.gameObject.SetActive(false);
		m_Y.gameObject.SetActive(false);
		
		SetHunger(m_totalHunger);
		// Moves the meter left by 3/16 of the total width; a width of 2 puts it at x = -0.375.
		transform.position = new Vector3(-m_totalWidth/4 + m_totalWidth/16, transform.position.y, transform.position.z);
	}
	
	public void SetHunger(int hunger)
	{
		// Uses integer division: with 10 slots the icon keeps shaking at 1 or 2 points and stops
		// at 0.
		m_shake.SetAutoShake( hunger <= m_totalHunger/4 && hunger != 0);
		m_hunger = hunger;
		for(int i = 0; i < m_totalHunger; i++)
		{
			// Above 0.75 filled slots show G, above 0.5 Y, above 0.25 O and above 0 R. With 8
			// slots and 5 points the fraction is 0.625, so slots 0-4 show Y and slots 5-7 show N.
			// Clamping makes any value over the total show G everywhere.
			float hungerPerc = Mathf.Clamp01((float)m_hunger/(float)m_totalHunger);
			m_pillsG[i].SetActive( i < m_hunger && hungerPerc > 0.75f && hungerPerc <= 1f);
			m_pillsY[i].SetActive(i < m_hunger && hungerPerc > 0.5f && hungerPerc <= 0.75f);
			m_pillsO[i].SetActive(i < m_hunger && hungerPerc > 0.25f && hungerPerc <= 0.5f);
			m_pillsR[i].SetActive(i < m_hunger && hungerPerc > 0f && hungerPerc <= 0.25f);
			m_pillsN[i].gameObject.SetActive(i >= m_hunger);
		}
	}
}
