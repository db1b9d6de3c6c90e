/*
 * Gives projectiles their throw, wind and bounce paths for the current wave. Start publishes the
 * singleton. Initialize, which needs the current wave, picks one child group per kind by the
 * wave's path names and fills three throw and three wind paths plus every bounce path below the
 * bounce group. Projectile.Activate then reads these by PathID or at random.
 */
using UnityEngine;

public class ProjectilePathManager : MonoBehaviour
{
    // PATHS
    private ProjectilePath[] m_arThrowPaths = new ProjectilePath[3];
    private ProjectilePath[] m_arWindPaths = new ProjectilePath[3];
    private ProjectilePath[] m_arBouncePaths;

    // Singleton
    private static ProjectilePathManager m_instance = null;
    public static ProjectilePathManager INSTANCE
    {
        get
        {
            return m_instance;
        }
    }

    // MonoBehaviour

    private void Start()
    {
        m_instance = this;
    }

    // METHODS
    // *******
    public void Initialize()
    {
        Transform throwTransform = null;
        Transform windTransform = null;
        Transform bounceTransform = null;

        // The Cthulhu path groups are used only when the wave keeps all three default path names
        // and the player skin is cthulhu; any custom name is looked up as given.
        if (Game.INSTANCE.GetCurrentWave().ThrowPathName == "Throw" &&
            Game.INSTANCE.GetCurrentWave().WindPathName == "Wind" &&
            Game.INSTANCE.GetCurrentWave().BouncePathName == "Bounce")
        {
            switch (Game.INSTANCE.GameData.PlayerSkin.Value)
            {
                case (int)Player.eSkin.cthulhu:
                    {
                        throwTransform = transform.FindChild("ThrowCthulhu");
                        windTransform = transform.FindChild("WindCthulhu");
                        bounceTransform = transform.FindChild("BounceCthulhu");
                        break;
                    }
                default:
                    {
                        throwTransform = transform.FindChild(Game.INSTANCE.GetCurrentWave().ThrowPathName);
                        windTransform = transform.FindChild(Game.INSTANCE.GetCurrentWave().WindPathName);
                        bounceTransform = transform.FindChild(Game.INSTANCE.GetCurrentWave().BouncePathName);
                        break;
                    }
            }
        }
        else
        {
            throwTransform = transform.FindChild(Game.INSTANCE.GetCurrentWave().ThrowPathName);
            windTransform = transform.FindChild(Game.INSTANCE.GetCurrentWave().WindPathName);
            bounceTransform = transform.FindChild(Game.INSTANCE.GetCurrentWave().BouncePathName);
        }

        // Each throw and wind group needs children named 0, 1 and 2, matching Projectile.PathID.
        for (int pathId = 0; pathId < 3; ++pathId)
        {
            m_arThrowPaths[pathId] = throwTransform.FindChild(pathId.ToString()).GetComponent<ProjectilePath>();
            m_arWindPaths[pathId] = windTransform.FindChild(pathId.ToString()).GetComponent<ProjectilePath>();
        }

        // Every ProjectilePath below the bounce group counts, however many there are.
        m_arBouncePaths = bounceTransform.GetComponentsInChildren<ProjectilePath>();
    }

    public ProjectilePath GetThrowPath(int idx)
    {
        return m_arThrowPaths[idx];
    }

    public ProjectilePath GetWindPath(int idx)
    {
        return m_arWindPaths[idx];
    }

    public ProjectilePath GetRandomBouncePath()
    {
        // Integer Random.Range excludes its upper bound, so any index in the array can be picked.
        return m_arBouncePaths[Random.Range(0, m_arBouncePaths.Length)];
    }
}
