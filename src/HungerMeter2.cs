/*
 * Shows a food meter whose pills shade by slot position, plus an optional shield with a row of
 * meat pieces for a second value. Awake caches the templates and shakers, and looks up the shield
 * parts only if a Shield child exists. Init clones one coloured pill and one background pill per
 * slot and, when the shield has a positive total, one meat and one background per point, hiding
 * all templates. SetHunger and SetResist then only toggle clones, so Init must run before either.
 */
using UnityEngine;

public class HungerMeter2 : MonoBehaviour 
{
private const float c_shakeDelta = 0.01f;
	private int m_totalHunger;
	private int m_hunger;
	private int m_totalResist;
	private int m_resist;

	/// <summary>
	/// These fields are public, so values saved in the Inspector replace these defaults.
	/// </summary>
	public Vector3 m_offset = new Vector3(0.16f, 0f, 0f);
	public Vector3 m_spacing = new Vector3(0.05f, 0f, 0f);
	
	//Food
	private Transform m_G;
	private Transform m_N;
	private Transform m_O;
	private Transform m_R;
	private Transform m_Y;
	
	private GameObject[] m_pills;
	private GameObject[] m_pillsN;

	//Resist
	private Transform m_resistIcon;
	private Transform m_resistMeat;
	private Transform m_resistMeatN;
	
	private GameObject[] m_meats;
	private GameObject[] m_meatsN;

	private float m_totalWidth = 0;
	private OTTransformShake m_shake;
	private OTTransformShake m_shieldShake;

	void Awake()
	{
		//Food
		m_G = transform.FindChild("G");
		m_N = transform.FindChild("N");
		m_O = transform.FindChild("O");
		m_R = transform.FindChild("R");
		m_Y = transform.FindChild("Y");
		
		Transform foodIcon = transform.FindChild("FoodIcon");
		m_shake = foodIcon.GetComponent<OTTransformShake>();
		m_shake.ShakeDelta = new Vector3(c_shakeDelta, c_shakeDelta, 0);
		
		//Resist
		m_resistIcon = transform.FindChild("Shield");
		if (m_resistIcon != null)
		{
			m_resistMeat = m_resistIcon.FindChild("Meat");
			m_resistMeatN = m_resistIcon.FindChild("MeatBG");
			m_shieldShake = m_resistIcon.GetComponent<OTTransformShake>();
			m_shieldShake.ShakeDelta = new Vector3(c_shakeDelta, c_shakeDelta, 0);
		}

		m_totalWidth += foodIcon.renderer.bounds.extents.x * 2;
	}

	public void Init(int totalHunger, int totalResist)
	{
		m_totalHunger = totalHunger;
		m_totalResist = totalResist;
		
		m_pills = new GameObject[m_totalHunger];
		m_pillsN = new GameObject[m_totalHunger];
		
		for(int i = 0; i < m_totalHunger; i++)
		{
			// Each slot's colour comes from its own fraction (i+1)/total: with 8 slots, slots 0-1
			// take R, 2-3 O, 4-5 Y and 6-7 G, so the row shades from one end to the other.
			float hunger = Mathf.Clamp01((float)(i+1)/(float)m_totalHunger);
			if (hunger > 0.75f && hunger <= 1f) 
			{
				m_pills[i] = Instantiate(m_G.gameObject) as GameObject;
			} 
			else if(hunger > 0.5f && hunger <= 0.75f)
			{
				m_pills[i] = Instantiate(m_Y.gameObject) as GameObject;
			}
			else if(hunger > 0.25f && hunger <= 0.5f)
			{
				m_pills[i] = Instantiate(m_O.gameObject) as GameObject;
			}
			else
			{
				m_pills[i] = Instantiate(m_R.gameObject) as GameObject;
			}
			m_pillsN[i] = Instantiate(m_N.gameObject) as GameObject;
			
			m_pills[i].transform.parent = transform;
			m_pillsN[i].transform.parent = transform;

			m_pills[i].transform.localPosition = m_offset + i * m_spacing;
			m_pillsN[i].transform.localPosition = m_offset + i * m_spacing;
			
			m_totalWidth += m_pills[i].renderer.bounds.extents.x * 2 + m_spacing.x;
		}
		
		m_G.gameObject.SetActive(false);
		m_N.gameObject.SetActive(false);
		m_O.gameObject.SetActive(false);
		m_R.gameObject.SetActive(false);
		m_Y.gameObject.SetActive(false);

		//Resist
		if (m_resistIcon != null)
		{
			if (m_totalResist > 0)
			{
				m_meats = new GameObject[m_totalResist];
				m_meatsN = new GameObject[m_totalResist];
				// The gap between meat pieces equals the template meat's x offset from the shield.
				// A shield at 1.0 and a meat at 1.2 give a gap of 0.2, so clones sit at 1.2, 1.4
				// and so on, with the first on top of the template.
				Vector3 spacing = new Vector3(m_resistMeat.transform.position.x - m_resistIcon.transform.position.x, 0f, 0f);
				for(int i = 0; i < m_totalResist; i++)
				{
					m_meats[i] = Instantiate(m_resistMeat.gameObject) as GameObject;
					m_meatsN[i] = Instantiate(m_resistMeatN.gameObject) as GameObject;
					
					m_meats[i].transform.parent = m_resistIcon;
					m_meatsN[i].transform.parent = m_resistIcon;

					m_meats[i].transform.position = m_resistMeat.transform.position + i * spacing;
					m_meatsN[i].transform.position = m_resistMeat.transform.position + i * spacing;
				}
			}
			else
			{
				// With no resist points the whole shield is hidden; SetResist's loop then runs
				// zero times, so the unset meat arrays are never read.
				m_resistIcon.gameObject.SetActive(false);
			}
			m_resistMeat.gameObject.SetActive(false);
			m_resistMeatN.gameObject.SetActive(false);
		}
		
		SetHunger(m_totalHunger);
		SetResist(m_totalResist);
	}
	
	public void SetHunger(int hunger)
	{
		m_shake.SetAutoShake( hunger <= m_totalHunger/4 && hunger != 0);
		m_hunger = hunger;
		for(int i = 0; i < m_totalHunger; i++)
		{
			m_pills[i].gameObject.SetActive(i < m_hunger);
			m_pillsN[i].gameObject.SetActive(i >= m_hunger);
		}
	}

	public void SetResist(int resist)
	{
		if (m_resistIcon == null)
		{
			return;
		}

		// Shakes only on a drop; m_resist starts at 0, so the first call from Init never shakes.
		if (resist < m_resist)
		{
			m_shieldShake.Shake();
		}
		m_resist = resist;

		for(int i = 0; i < m_totalResist; i++)
		{
			m_meats[i].gameObject.SetActive( i < m_resist);
			m_meatsN[i].gameObject.SetActive( i >= m_resist);
		}
	}
}
