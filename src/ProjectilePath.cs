/*
 * Defines a Catmull-Rom curve through numbered child transforms and lets Projectile sample it at
 * even speed. Start caches the child positions and builds a table mapping a fraction of path
 * length to a spline parameter, so equal steps of normalized progress cover roughly equal
 * distances. GetCatmullNormalizedPosition reads that table; GetCatmullPosition evaluates the raw
 * spline, from the cache while playing or straight from the children in the editor, where the
 * gizmo drawing uses it.
 */
using UnityEngine;

public class ProjectilePath : MonoBehaviour
{
    // CONSTS
    // ******
    private const int m_nbSamples = 100;
    /// <summary>
    /// The distance table is sampled five times finer than the 100-entry lookup, so each lookup
    /// entry lands close to its target distance.
    /// </summary>
    private const int m_nbDistances = 500;

    // VARIABLES
    // *********
    // Child positions
    private Vector3[] m_childPositions = null;

    // Total distance
    private float m_totalDistance = 0.0f;
    public float TotalDistance
    {
        get
        {
            return m_totalDistance;
        }
    }

    // Lookup table
    private float[] m_lookup = new float[m_nbSamples];

    public Vector3[] ChildPositions
    {
        get
        {
            return m_childPositions;
        }
    }

    // METHODS
    // *******

    // Use this for initialization
    void Start()
    {
        ComputeLookup();
    }

    // Debug visualization
    void OnDrawGizmos()
    {
        Vector3 prev = GetCatmullPosition(0);
        for (int j = 1; j < m_nbSamples; j++)
        {
            Vector3 next = GetCatmullPosition(j / (float)m_nbSamples);
            Gizmos.color = new Color(j / (float)m_nbSamples, 1.0f - (j / (float)m_nbSamples), 0);
            Gizmos.DrawLine(prev, next);
            prev = next;
        }

        Gizmos.DrawLine(prev, GetCatmullPosition(1));
    }

    // Compute the lookup table
    private void ComputeLookup()
    {
        // Positions come from children named 000, 001 and so on (the index formatted with D3), so
        // every index below childCount needs such a child; at runtime the spline reads these
        // cached values.
        m_childPositions = new Vector3[transform.childCount];
        for (int child = 0; child < transform.childCount; child++)
        {
            m_childPositions[child] = transform.FindChild(child.ToString("D3")).position;
        }

        // Compute distances along the path
        Vector3 prev = GetCatmullPosition(0);
        // Cumulative chord length over 500 evenly spaced spline parameters; the last entry becomes
        // the path length used for the bomb slow motion.
        float[] distances = new float[m_nbDistances];
        distances[0] = 0.0f;
        for (int j = 1; j < m_nbDistances; j++)
        {
            Vector3 next = GetCatmullPosition(j / (float)m_nbDistances);
            distances[j] = distances[j - 1] + Vector3.Distance(next, prev);
            prev = next;
        }
        m_totalDistance = distances[m_nbDistances - 1];

        // Normalize the distance table
        for (int j = 0; j < m_nbDistances; j++)
        {
            // Afterwards each entry is a fraction of the total length, from 0 to 1.
            distances[j] /= distances[m_nbDistances - 1];
        }

        // Build the lookup table
        m_lookup[0] = 0.0f;
        // head only moves forward, so the table is built in one pass: lookup[j] becomes the
        // parameter head/500 of the first sample whose distance fraction reaches j/100. For
        // example, head 240 gives 0.48.
        int head = 0;
        for (int j = 1; j < m_nbSamples; j++)
        {
            m_lookup[j] = (head / (float)m_nbSamples);
            while (head < m_nbDistances)
            {
                if (distances[head] >= (j / (float)m_nbSamples))
                {
                    m_lookup[j] = (head / (float)m_nbDistances);
                    break;
                }
                head++;
            }
        }
    }

    // Get a catmull position from a normalized position
    public Vector3 GetCatmullNormalizedPosition(float norm)
    {
        // Example: norm 0.253 gives value 25.3, so the point lies 30% of the way between the
        // spline at lookup[25] and lookup[26]. norm 1 clamps idx to 99 and blends fully to the
        // endpoint at parameter 1.
        float value = norm * m_nbSamples;
        int idx = Mathf.Clamp((int)value, 0, m_lookup.Length - 1);
        Vector3 pAnchor0 = GetCatmullPosition(m_lookup[idx]);
        Vector3 pAnchor1 = Vector3.zero;

        if (idx + 1 >= m_nbSamples)
        {
            pAnchor1 = GetCatmullPosition(1);
        }
        else
        {
            pAnchor1 = GetCatmullPosition(m_lookup[Mathf.Clamp(idx + 1, 0, m_nbSamples - 1)]);
        }
        return Vector3.Lerp(pAnchor0, pAnchor1, value - idx);
    }

    // Get a catmull position, according to editor or runtime
    private Vector3 GetCatmullPosition(float norm)
    {
        if (norm > 1.0f)
        {
            Debug.LogError("norm=" + norm);
        }

        // Example with 5 children: norm 0.6 gives value 2.4, so segment 2 with frac 0.4 and
        // control points 1, 2, 3 and 4. Clamping repeats the end points at either end of the path.
        float value = norm * (transform.childCount - 1);
        int idx = (int)value;
        float frac = value - idx;

        int idxp = Mathf.Clamp(idx - 1, 0, transform.childCount - 1);
        int idx0 = Mathf.Clamp(idx, 0, transform.childCount - 1);
        int idx1 = Mathf.Clamp(idx + 1, 0, transform.childCount - 1);
        int idxn = Mathf.Clamp(idx + 2, 0, transform.childCount - 1);

        // In the editor the cache may not be built yet, so the children are read directly in
        // hierarchy order rather than by name.
        if (!Application.isPlaying)
        {
            return Interpolation.CatmullRom(transform.GetChild(idxp).position,
                                            transform.GetChild(idx0).position,
                                            transform.GetChild(idx1).position,
                                            transform.GetChild(idxn).position, frac);
        }
        else
        {
            return Interpolation.CatmullRom(m_childPositions[idxp],
                                            m_childPositions[idx0],
                                            m_childPositions[idx1],
                                            m_childPositions[idxn],
                                            frac);
        }
    }
}
