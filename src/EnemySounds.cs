/*
 * Plays the enemy spawn sound. Awake creates a child Sounds object holding one AudioSource loaded
 * from Resources, and Spawn plays it unless sound effects were off.
 */
using UnityEngine;

public class EnemySounds : MonoBehaviour
{
    //-----------------------------------------------------------------------------
    #region Variables

    private GameObject m_rootSounds;
    private AudioSource m_asSpawn;

    private bool m_isEnabled = true;

    #endregion
    //-----------------------------------------------------------------------------
    #region Methods

    void Awake()
    {
        //attach sounds root
        m_rootSounds = new GameObject("Sounds");
        m_rootSounds.transform.parent = transform;

        m_asSpawn = CreateAudioSource("ouch", "Audio/monkey_spawn");

        // The SFX setting is read once here; later changes do not affect Spawn.
        m_isEnabled = Game.INSTANCE.GameData.HasSFX.Value;
    }

    public void Spawn()
    {
        if (!m_isEnabled)
            return;

        m_asSpawn.Play();
    }

    /// <summary>
    /// Needs m_rootSounds, so it can only run after Awake has created it.
    /// </summary>
    private AudioSource CreateAudioSource(string name, string path)
    {
        GameObject goSound = new GameObject(name);
        goSound.transform.parent = m_rootSounds.transform;
        AudioSource asSound = goSound.AddComponent<AudioSource>();
        asSound.clip = Resources.Load<AudioClip>(path);
        return asSound;
    }

    #endregion

}
