/*
 * Steps a trophy display through nine sprites, three shapes of each of three types, and then a
 * final shark sprite as a bump counter rises. Start looks up pivots and sprites by child name,
 * gives each sprite a bump component, and maps each fruit type to the particle system whose child
 * name matches that projectile prefab. Init resets the counters. Repeated ShowProjectile calls
 * then burst particles for one eaten projectile and call Bump, which advances the trophy when the
 * count reaches the next threshold. End may then award the shark, and SetTrophy shows only the
 * chosen sprite and plays a flash for its tier.
 */
using UnityEngine;


// Trophy tracking class.
public class Trophies : MonoBehaviour
{
    #region Constant Variables.

    public const int c_nbTrophyShapes = 3;

    const int c_nbTrophyTypes = 3;


    #endregion


    #region Member Variables.

    int m_currentTrophy;

    int m_shownCount;

    int m_bumpCount;


	Transform m_sharkTrophy;

    Transform[] m_trophyPivots = new Transform[c_nbTrophyTypes];

    Transform[] m_trophies = new Transform[c_nbTrophyTypes * c_nbTrophyShapes];

    OTTransformBump[] m_bumps = new OTTransformBump[c_nbTrophyTypes * c_nbTrophyShapes];

    ParticleSystem[] m_particles = new ParticleSystem[(int)Projectile.eFruitType.qty];


    #endregion


    #region Mono Functions.

    void Start()
    {
        // Get pivots.
        var pivots = transform.FindChild("Pivots");

        // Get sprites.
        var sprites = transform.FindChild("Sprites");

        // Add each-a-dem.
        for (int i = 0; i < c_nbTrophyTypes; i++) 
        {
            // Add to pivots.
            m_trophyPivots[i] = pivots.FindChild(i.ToString());

            // Add sprites.
            for (int j = 0; j < c_nbTrophyShapes; j++) 
            {
                // Sprites are stored type-major: type 2, shape 1 gives index 7 and the child name
                // "21", because i is joined to the string of j.
                int index = i * c_nbTrophyShapes + j;

                // Add to sprites.
                m_trophies[index] = sprites.FindChild(i + j.ToString());

                // Get bump too.
                m_bumps[index] = m_trophies[index].gameObject.AddComponent<OTTransformBump>();

                // Set bump settings.
                m_bumps[index].BumpDelta = new Vector3(0.1f, 0.1f, 0f);
                m_bumps[index].TotalBumpTime = 0.1f;
            }
        }

        // Get shark.
        m_sharkTrophy = sprites.FindChild(30.ToString());

        // Cache manager.
        ProjectileManager manager = GameObject.FindObjectOfType(typeof(ProjectileManager)) as ProjectileManager;

        // Cache particles.
        Transform particles = transform.FindChild("Particles");
    
        // Go through particles.
        for (int p = 0; p < (int)Projectile.eFruitType.qty; p++ )
        {
            Projectile projPrefab = manager.GetOriginalProjectile((Projectile.eFruitType)p);
            for (int c = 0; c < particles.childCount; c++ )
            {
                // Matches by name; the last matching child wins, and fruit types with no match
                // keep a null entry.
                if (projPrefab.gameObject.name.Equals(particles.GetChild(c).name))
                {
                    m_particles[p] = particles.GetChild(c).GetComponent<ParticleSystem>();
                }
            }
        }
    }
    

    #endregion


    #region Accessors/Mutators.

    public int BumpCount
    {
        get { return m_bumpCount; }

        set { m_bumpCount = value; }
    }


    public int CurrentTrophy
    {
        get { return m_currentTrophy; }
    }

    #endregion


    #region Public Functions.

    public void Init()
    {
        m_shownCount = 0;
        m_bumpCount = 0;
        SetTrophy(0);
    }


    // Called at the end of the game.
    public void End()
    {
        // Check if we need to give shark trophy.
        if (m_currentTrophy == (c_nbTrophyShapes * c_nbTrophyTypes) - 1 &&
            m_bumpCount >= Constants.SharkTrophyPts)
        {
            // Set the trophy.
            SetTrophy(m_currentTrophy + 1);
        }
    }
    

    // Plays the burst anim.
    public void DoBurst(Projectile.eFruitType idx)
    {
        // The burst sits 0.1 above the pivot of the current trophy's type, and maxParticles is
        // raised before playing.
        m_particles[(int)idx].transform.position = GetTrophyPivot(m_currentTrophy) + Vector3.up * 0.1f;
        m_particles[(int)idx].maxParticles = 1000;
        m_particles[(int)idx].Play();
    }


    // Bumps the trophy and moves on to the next trophy
    // when its points are reached.
    public bool Bump(Projectile proj)
    {
        // Increase bump.
        m_bumpCount++;

        // Bump.
        m_bumps[m_currentTrophy].Bump();

		// Check against count pts.
		if ((m_currentTrophy == 0) &&
		    (m_bumpCount >= Constants.SilverBowlPts))
		{
			// The checks run in sequence, so after one advance the next check already sees the new
			// trophy; a single bump can move several stages if the count already meets later
			// thresholds. Trophy 8 is never advanced here; only End can move it on to the shark.
			SetTrophy(m_currentTrophy + 1);
		}

		// Check against count pts.
		if ((m_currentTrophy == 1) &&
		    (m_bumpCount >= Constants.GoldBowlPts))
		{
			SetTrophy(m_currentTrophy + 1);
		}

		// Check against count pts.
	    if ((m_currentTrophy == 2) &&
		    (m_bumpCount >= Constants.BronzeCupPts))
		{
			SetTrophy(m_currentTrophy + 1);
		}
			   
		// Check against count pts.
	    if ((m_currentTrophy == 3) &&
		    (m_bumpCount >= Constants.SilverCupPts))
		{
			SetTrophy(m_currentTrophy + 1);
		}

		// Check against count pts.
	    if ((m_currentTrophy == 4) &&
		    (m_bumpCount >= Constants.GoldCupPts))
		{
			SetTrophy(m_currentTrophy + 1);
		}
		
		// Check against count pts.
	    if ((m_currentTrophy == 5) &&
		    (m_bumpCount >= Constants.BronzeTrophyPts))
		{
			SetTrophy(m_currentTrophy + 1);
		}
		
		// Check against count pts.
	    if ((m_currentTrophy == 6) &&
		    (m_bumpCount >= Constants.SilverTrophyPts))
		{
			SetTrophy(m_currentTrophy + 1);
		}
		
		// Check against count pts.
	    if ((m_currentTrophy == 7) &&
		    (m_bumpCount >= Constants.GoldTrophyPts))
		{
			SetTrophy(m_currentTrophy + 1);
		}

        // Always returns true.
        return true;
    }


    public bool IsDone()
    {
        // Done when the bump count reaches the number of projectiles the player ate; the BumpCount
        // setter can change this too.
        return m_bumpCount >= Game.INSTANCE.Player.TotalProjectilesEaten.Count;
    }


    public Vector3 GetTrophyPivot(int trophy)
    {
        // Three trophies share each pivot; for example, trophy 7 divides to pivot 2.
        return m_trophyPivots[trophy/c_nbTrophyShapes].position;
    }


    public Vector3 GetCurrentTrophyPosition()
    {
		// Fixed positions by tier: 0 to 2 at y 0.38, 3 to 5 at 0.74, 6 to 8 at 0.68, and the
		// shark, 9, at 0.74.
		if (m_currentTrophy == 9)
		{
			return new Vector3( 0f, 0.74f, 0f );
		}
		else if (m_currentTrophy >= 6)
		{
			return new Vector3( 0f, 0.68f, 0f );
		}
		else if (m_currentTrophy >= 3)
		{
			return new Vector3( 0f, 0.74f, 0f );
		}
        return new Vector3(0f, 0.38f, 0f);
    }
    
    
    /// <summary>
    /// Activating only the matching index means trophy 9 hides all nine sprites and leaves just the
    /// shark visible.
    /// </summary>
    public void SetTrophy(int trophy)
    {
        // Set trophy.
        m_currentTrophy = trophy;

        // Show this trophy.
        for (int i = 0; i < m_trophies.Length; i++)
            m_trophies[i].gameObject.SetActive(i == trophy);

		// Check for specific trophies.
		if ((trophy == 3) ||
		    (trophy == 6) )
		{
			// The first shape of the second and third types gets a longer white fade with a
			// swoosh; trophies 1, 4, 7 and 2, 5, 8 get short quarter-alpha flashes in two
			// different tints, and trophy 0 gets no effect.
			Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.treasuretransformswoosh);
			OTCore.INSTANCE.Overlay.SetEffect(OTOverlay.eEffect.FadeOut, .75f, Color.white, eSortingLayer.Foreground, 50, eLayer.GUI);
		}
		else if ( (trophy == 1) ||
		          (trophy == 4) ||
		          (trophy == 7) )
		{
			Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.treasureminiflash);
			OTCore.INSTANCE.Overlay.SetEffect(OTOverlay.eEffect.FadeOut, .25f, new Color(191f/255f, 191f/255f, 191f/255f, .25f), eSortingLayer.Foreground, 50, eLayer.GUI);
		}
		else if ( (trophy == 2) ||
		          (trophy == 5) ||
		          (trophy == 8) )
		{
			Game.INSTANCE.Sounds.PlaySound(GUISounds.eGUISound.treasureminiflash);
			OTCore.INSTANCE.Overlay.SetEffect(OTOverlay.eEffect.FadeOut, .25f, new Color(1f, 203f/255f, 0f, .25f), eSortingLayer.Foreground, 50, eLayer.GUI);
		}


		// Show the shark.
		m_sharkTrophy.gameObject.SetActive(trophy == c_nbTrophyShapes * c_nbTrophyTypes);

		// Check show white.
		if (trophy == c_nbTrophyShapes * c_nbTrophyTypes)
		{
			OTCore.INSTANCE.Overlay.SetEffect(OTOverlay.eEffect.FadeOut, 3f, Color.white, eSortingLayer.Foreground, 50, eLayer.GUI);
		}
    }


    public void ShowProjectile()
    {
        // m_shownCount walks the eaten list once, one entry per call; Init resets it so the
        // sequence can restart.
        if (m_shownCount >= Game.INSTANCE.Player.TotalProjectilesEaten.Count)
            return;
        DoBurst(Game.INSTANCE.Player.TotalProjectilesEaten[m_shownCount]);
        Bump(null);
        m_shownCount++;
    }

    #endregion
}
