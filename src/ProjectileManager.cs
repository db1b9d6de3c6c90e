/*
 * Keeps hidden template projectiles and makes live copies of them. Start finds the Bomb, RetroBomb
 * and Originals children, indexes the fruit templates by FruitType, deactivates every template and
 * remembers the Clones parent, so it must run before any Instantiate call. Each copy is activated,
 * marked non-original so its LateUpdate runs, given its type and, for fruits and bombs, the
 * current throw force, and parented under Clones.
 */
using UnityEngine;

public class ProjectileManager : MonoBehaviour
{
    // Origins
    // *******
    private Projectile m_bombProjectile = null;
    private Projectile m_retroBombProjectile = null;
    private Projectile[] m_originalProjectiles = null;

    private Transform m_clonesTransform = null;

    // Use this for initialization
    void Start()
    {
        // Bomb
        m_bombProjectile = gameObject.transform.FindChild("Bomb").GetComponent<Projectile>();
        m_retroBombProjectile = gameObject.transform.FindChild("RetroBomb").GetComponent<Projectile>();
        m_originalProjectiles = gameObject.transform.FindChild("Originals").GetComponentsInChildren<Projectile>();
        m_clonesTransform = gameObject.transform.FindChild("Clones");

        // Fruits
        m_originalProjectiles = new Projectile[(int)Projectile.eFruitType.qty];
        // The array is sized by eFruitType.qty and filled by each template's FruitType, so every
        // fruit type that is later cloned needs a child under Originals. A later child with the
        // same type replaces an earlier one.
        Projectile[] originalProjectilesFound = gameObject.transform.FindChild("Originals").GetComponentsInChildren<Projectile>();
        for (int fruitIdx = 0; fruitIdx < originalProjectilesFound.Length; ++fruitIdx)
        {
            m_originalProjectiles[(int)originalProjectilesFound[fruitIdx].FruitType] = 
                originalProjectilesFound[fruitIdx];

            m_originalProjectiles[(int)originalProjectilesFound[fruitIdx].FruitType].gameObject.SetActive(false);
        }

        m_bombProjectile.gameObject.SetActive(false);
        m_retroBombProjectile.gameObject.SetActive(false);

    }

    // *** RESULTS
    public int NbFruitTypes()
    {
        // Always eFruitType.qty (21) once Start has run, not the number of templates found.
        return m_originalProjectiles.Length;
    }

    public Projectile GetOriginalProjectile(Projectile.eFruitType type)
    {
        return m_originalProjectiles[(int)type];
    }

    /// <summary>
    /// Marking the clone as a result also keeps UpdateActive from moving it to the shadows layer.
    /// </summary>
    public GameObject CloneResultsProjectile(Projectile.eFruitType type)
    {
        GameObject go = CloneProjectile(type);
        Projectile proj = go.GetComponent<Projectile>();

        proj.FruitType = type;
        proj.Type = Projectile.eType.result;
        // The GUI layer separates result fruit from the projectiles in play.
        go.layer = (int)eLayer.GUI;
        go.renderer.sharedMaterial = Resources.Load<Material>("Materials/FruitShadows");
        go.renderer.sortingLayerID = (int)SortingLayer.eLayer.results_4;

        return go;
    }
    // ***

    // INSTANCIATE
    // ***********

    public GameObject InstantiateBomb()
    {
        GameObject go = null;
        // The wave's skin picks the template: retro uses RetroBomb, and every other skin uses the
        // default bomb.
        eMissionSkin skin = Game.INSTANCE.GetCurrentWave().MissionSkin;
        switch (skin)
        {
            case eMissionSkin.retro:
                go = Instantiate(m_retroBombProjectile.gameObject) as GameObject;
                break;
            default:
                go = Instantiate(m_bombProjectile.gameObject) as GameObject;
                break;
        }
        
        go.gameObject.SetActive(true);

        Projectile proj = go.GetComponent<Projectile>();
        proj.Speed = Game.INSTANCE.EnemyManager.ThrowForce;
        proj.Type = Projectile.eType.bomb;
        // Clones must be non-original or LateUpdate never moves them.
        proj.IsOriginal = false;
        go.transform.parent = m_clonesTransform.transform;


        return go;
    }

    /// <summary>
    /// Unity's integer Random.Range excludes its upper bound, so this picks 0 to 16, apple01
    /// through raisin01. raisin02, tomato, tofu and broccoliatari come only through
    /// InstantiateSpecificProjectile.
    /// </summary>
    public GameObject InstantiateRandomProjectile()
    {
        // Select a random fruit type
        return InstantiateSpecificProjectile((Projectile.eFruitType)Random.Range(0, (int)Projectile.eFruitType.raisin02));
    }

    public GameObject InstantiateSpecificProjectile(Projectile.eFruitType type)
    {
        GameObject go = CloneProjectile(type);
        
        Projectile proj = go.GetComponent<Projectile>();
        proj.Speed = Game.INSTANCE.EnemyManager.ThrowForce;
        go.transform.parent = m_clonesTransform.transform;

        // Return instance
        return go;
    }
    
    /// <summary>
    /// Shared by both fruit paths. It activates the copy, since templates are inactive, and sets
    /// fruit type, fruit kind and non-original; callers override Type when needed.
    /// </summary>
    private GameObject CloneProjectile(Projectile.eFruitType type)
    {
        GameObject go = Instantiate(m_originalProjectiles[(int)type].gameObject) as GameObject;
        go.SetActive(true);

        Projectile proj = go.GetComponent<Projectile>();
        proj.FruitType = type;
        proj.Type = Projectile.eType.fruit;
        proj.IsOriginal = false;

        return go;
    }
    // ***********
}
