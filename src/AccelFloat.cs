/*
 * A float that moves by a fixed step on each Accelerate call and is clamped to [min, max] only
 * then. It is a struct, so a stepped copy must be assigned back.
 */
using UnityEngine;

public struct AccelFloat
{
    private float m_currentValue;
    private float m_accel;
    private float m_minClamp;
    private float m_maxClamp;

    public AccelFloat(float InitValue, float Accel = 0, float MinClamp = float.NegativeInfinity, float MaxClamp = float.PositiveInfinity)
    {
        m_currentValue = InitValue;
        m_accel = Accel;
        m_minClamp = MinClamp;
        m_maxClamp = MaxClamp;
    }

    public float CurrentValue
    {
        get
        {
            return m_currentValue;
        }
    }

    public void Accelerate()
    {
        m_currentValue = Mathf.Clamp(m_currentValue + m_accel, m_minClamp, m_maxClamp);
    }
}
