/*
 * Holds one wave's settings as plain properties with defaults and no checks; the setters store
 * whatever they are given. Projectile, ProjectileManager and ProjectilePathManager read
 * ProjectileSteps, MissionSkin, the three path names and GiantProbability through Game's current
 * wave. The AccelFloat settings are value types, so a caller that steps one must read it, call
 * Accelerate and assign it back, as Projectile does for GiantProbability.
 */
using UnityEngine;

public class Wave
{
    private eMission _MissionID = eMission.none;
    public eMission MissionID
    {
        get
        {
            return _MissionID;
        }
        set
        {
            _MissionID = value;
        }
    }

    private eMissionType _MissionType = eMissionType.normal;
    public eMissionType MissionType
    {
        get
        {
            return _MissionType;
        }
        set
        {
            _MissionType = value;
        }
    }

    private Player.eSkin _ForcedPlayerSkin = Player.eSkin.none;
    public Player.eSkin ForcedPlayerSkin
    {
        get
        {
            return _ForcedPlayerSkin;
        }
        set
        {
            _ForcedPlayerSkin = value;
        }
    }

    /// <summary>
    /// Number of monkeys in the wave.
    /// </summary>
    private int _NbMonkeys = 1;
    public int NbMonkeys
    {
        get
        {
            return _NbMonkeys;
        }
        set
        {
            _NbMonkeys = value;
        }
    }
    /// <summary>
    /// Total number of projectiles thrown by the monkeys.
    /// </summary>
    private int _NbProjectiles = 12;
    public int NbProjectiles
    {
        get
        {
            return _NbProjectiles;
        }
        set
        {
            _NbProjectiles = value;
        }
    }
    

    /// <summary>
    /// Maximum points for the player to complete the wave.
    /// </summary>
    private int _TotalHunger = 44;
    public int TotalHunger
    {
        get
        {
            return _TotalHunger;
        }
        set
        {
            _TotalHunger = value;
        }
    }

    /// <summary>
    /// Points earned by the player when eating a fruit.
    /// </summary>
    private int _EatGain = 8;
    public int EatGain
    {
        get
        {
            return _EatGain;
        }
        set
        {
            _EatGain = value;
        }
    }

    /// <summary>
    /// Interval in seconds before the player lose a point.
    /// </summary>
    private float _HungerTime = 0.255f;
    public float HungerTime
    {
        get
        {
            return _HungerTime;
        }
        set
        {
            _HungerTime = value;
        }
    }

    /// <summary>
    /// Starts at 0 with zero step and open clamps, so Accelerate leaves it at 0 until a wave
    /// assigns another AccelFloat.
    /// </summary>
    private AccelFloat _BombProbability = new AccelFloat(0, 0);
    public AccelFloat BombProbability
    {
        get
        {
            return _BombProbability;
        }
        set
        {
            _BombProbability = value;
        }
    }

    /// <summary>
    /// Same default as the bomb probability: 0, with no growth.
    /// </summary>
    private AccelFloat _WindProbability = new AccelFloat(0, 0);
    public AccelFloat WindProbability
    {
        get
        {
            return _WindProbability;
        }
        set
        {
            _WindProbability = value;
        }
    }

    /// <summary>
    /// Stepped once each time a giant reaches the end of its throw path; with the default zero step
    /// that leaves it at 0.
    /// </summary>
    private AccelFloat _GiantProbability = new AccelFloat(0, 0);
    public AccelFloat GiantProbability
    {
        get
        {
            return _GiantProbability;
        }
        set
        {
            _GiantProbability = value;
        }
    }

    private float _GiantFruitGap = 3.0f;
    public float GiantFruitGap
    {
        get
        {
            return _GiantFruitGap;
        }
        set
        {
            _GiantFruitGap = value;
        }
    }

    /// <summary>
    /// The one-argument constructor leaves the step at 0 and both clamps infinite.
    /// </summary>
    private AccelFloat _FastProbability = new AccelFloat(0);
    public AccelFloat FastProbability
    {
        get
        {
            return _FastProbability;
        }
        set
        {
            _FastProbability = value;
        }
    }

    /// <summary>
    /// Starts at 1.2 with a lower clamp of 0.15 and no upper clamp, applied only when Accelerate
    /// runs. For example, a step of -0.5 takes 1.2 to 0.7, then 0.2, then stops at 0.15.
    /// </summary>
    private AccelFloat _ThrowSpeed = new AccelFloat(1.2f, 0, 0.15f);
    public AccelFloat ThrowSpeed
    {
        get
        {
            return _ThrowSpeed;
        }
        set
        {
            _ThrowSpeed = value;
        }
    }

    private float _ThrowSpeedDelta = 3.0f;
    public float ThrowSpeedDelta
    {
        get
        {
            return _ThrowSpeedDelta;
        }
        set
        {
            _ThrowSpeedDelta = value;
        }
    }

    /// <summary>
    /// Starts at 1.5 with zero step, so stepping it changes nothing unless a wave replaces it.
    /// </summary>
    private AccelFloat _ThrowForce = new AccelFloat(1.5f);
    public AccelFloat ThrowForce
    {
        get
        {
            return _ThrowForce;
        }
        set
        {
            _ThrowForce = value;
        }
    }

    private Rain.eState _RainState = Rain.eState.none;
    public Rain.eState RainState
    {
        get
        {
            return _RainState;
        }
        set
        {
            _RainState = value;
        }
    }

    private GameMusic.eMusic _Music = GameMusic.eMusic.none;
    public GameMusic.eMusic Music
    {
        get
        {
            return _Music;
        }
        set
        {
            _Music = value;
        }
    }

    private GameMusic.eMusicType _MusicType = GameMusic.eMusicType.looping;
    public GameMusic.eMusicType MusicType
    {
        get
        {
            return _MusicType;
        }
        set
        {
            _MusicType = value;
        }
    }

    

    private OTGameCamera.eTranslateState _TranslateState = OTGameCamera.eTranslateState.Idle;
    public OTGameCamera.eTranslateState TranslateState
    {
        get
        {
            return _TranslateState;
        }
        set
        {
            _TranslateState = value;
        }
    }

    private OTGameCamera.eBehaviour _CameraBehaviour = OTGameCamera.eBehaviour.normal;
    public OTGameCamera.eBehaviour CameraBehaviour
    {
        get
        {
            return _CameraBehaviour;
        }
        set
        {
            _CameraBehaviour = value;
        }
    }

    private int _ZoomPixels = 128;
    public int ZoomPixels
    {
        get
        {
            return _ZoomPixels;
        }
        set
        {
            _ZoomPixels = value;
        }
    }

    private float _ZoomTime = 1.0f;
    public float ZoomTime
    {
        get
        {
            return _ZoomTime;
        }
        set
        {
            _ZoomTime = value;
        }
    }

    private string _Name = "N/A";
    public string Name
    {
        get
        {
            return _Name;
        }
        set
        {
            _Name = value;
        }
    }

    private string _WaveName = string.Empty;
    public string WaveName
    {
        get
        {
            return _WaveName;
        }
        set
        {
            _WaveName = value;
        }
    }

    /// <summary>
    /// ProjectilePathManager looks this up as a child name under its own transform. While all three
    /// path names keep their defaults, a cthulhu player skin swaps in the Cthulhu groups instead.
    /// </summary>
    private string _ThrowPathName = "Throw";
    public string ThrowPathName
    {
        get
        {
            return _ThrowPathName;
        }
        set
        {
            _ThrowPathName = value;
        }
    }

    /// <summary>
    /// Looked up like the throw name, and the group it names must hold paths 0, 1 and 2.
    /// </summary>
    private string _WindPathName = "Wind";
    public string WindPathName
    {
        get
        {
            return _WindPathName;
        }
        set
        {
            _WindPathName = value;
        }
    }

    /// <summary>
    /// Names the group whose every ProjectilePath can be chosen as a bounce path.
    /// </summary>
    private string _BouncePathName = "Bounce";
    public string BouncePathName
    {
        get
        {
            return _BouncePathName;
        }
        set
        {
            _BouncePathName = value;
        }
    }

    private string _Pattern = string.Empty;
    public string Pattern
    {
        get
        {
            return _Pattern;
        }
        set
        {
            _Pattern = value;
        }
    }

    private string _ForcedEnemy = string.Empty;
    public string ForcedEnemy
    {
        get
        {
            return _ForcedEnemy;
        }
        set
        {
            _ForcedEnemy = value;
        }
    }

    private char _ForcedFruit = ' ';
    public char ForcedFruit
    {
        get
        {
            return _ForcedFruit;
        }
        set
        {
            _ForcedFruit = value;
        }
    }

    /// <summary>
    /// retro makes ProjectileManager clone the RetroBomb template; any other value uses the default
    /// bomb.
    /// </summary>
    private eMissionSkin _MissionSkin = eMissionSkin.normal;
    public eMissionSkin MissionSkin
    {
        get
        {
            return _MissionSkin;
        }
        set
        {
            _MissionSkin = value;
        }
    }

    private bool _MonkeyTease = false;
    public bool MonkeyTease
    {
        get
        {
            return _MonkeyTease;
        }
        set
        {
            _MonkeyTease = value;
        }
    }

    private float _SpiralSpeed = 0.0f;
    public float SpiralSpeed
    {
        get
        {
            return _SpiralSpeed;
        }
        set
        {
            _SpiralSpeed = value;
        }
    }

    /// <summary>
    /// Music pitch for the wave.
    /// </summary>
    private float _MusicPitch = 1.0f;
    public float MusicPitch
    {
        get
        {
            return _MusicPitch;
        }
        set
        {
            _MusicPitch = value;
        }
    }

    /// <summary>
    /// Number of steps the projectile trajectories are snapped to.
    /// </summary>
    private float _ProjectileSteps = 0.0f;
    /// <summary>
    /// Copied into each projectile at Activate. The default 0 keeps motion smooth, while 8 limits
    /// positions to multiples of 1/8 of the path.
    /// </summary>
    public float ProjectileSteps
    {
        get
        {
            return _ProjectileSteps;
        }
        set
        {
            _ProjectileSteps = value;
        }
    }

    /// <summary>
    /// Overlay effect for the wave.
    /// </summary>
    private OTOverlay.eEffect _OverlayEffect = OTOverlay.eEffect.None;
    public OTOverlay.eEffect OverlayEffect
    {
        get
        {
            return _OverlayEffect;
        }
        set
        {
            _OverlayEffect = value;
        }
    }

    /// <summary>
    /// Zero with no growth by default.
    /// </summary>
    private AccelFloat _FlyAppearTime = new AccelFloat(0, 0);
    public AccelFloat FlyAppearTime
    {
        get
        {
            return _FlyAppearTime;
        }
        set
        {
            _FlyAppearTime = value;
        }
    }

    /// <summary>
    /// Momentum at which the monkeys take off
    /// </summary>
    private AccelFloat _FlySpeed = new AccelFloat(5);
    /// <summary>
    /// Starts at 5 with zero step and open clamps.
    /// </summary>
    public AccelFloat FlySpeed
    {
        get
        {
            return _FlySpeed;
        }
        set
        {
            _FlySpeed = value;
        }
    }

    private Vector3 _SharkScale = Vector3.one;
    public Vector3 SharkScale
    {
        get
        {
            return _SharkScale;
        }
        set
        {
            _SharkScale = value;
        }
    }

    private Vector3 _MonkeyScale = Vector3.one;
    public Vector3 MonkeyScale
    {
        get
        {
            return _MonkeyScale;
        }
        set
        {
            _MonkeyScale = value;
        }
    }

    private Vector3 _ProjectileScale = Vector3.one;
    public Vector3 ProjectileScale
    {
        get
        {
            return _ProjectileScale;
        }
        set
        {
            _ProjectileScale = value;
        }
    }
}
