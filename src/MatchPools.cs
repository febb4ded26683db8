/*
 * Scene singleton that owns the object pools for the match-three board: chips, bombs, score and
 * combo bubbles, splash particles, and swipe and lightning effects. Awake publishes the instance,
 * and PreloadChipPools warms the pools before play based on the board size. Each getter takes one
 * object from its pool and casts it to the expected component type, returning null when the cast
 * fails.
 */
using UnityEngine;

public class MatchPools : MonoBehaviour {
    #region Constants
    /// <summary>
    /// Added to each board dimension, so a 9 by 9 board preloads (9+2)*(9+2) = 121 simple chips.
    /// </summary>
    private const int _PRELOAD_BOARD_BUFFER = 2; // Accounts for spawned chips going off either side of the board
    #endregion

    #region Inspector Parameters
    [SerializeField]
    private AssignedPool _splashParticles;

    [SerializeField]
    private DynamicBehaviourPool _simpleChips;
    [SerializeField]
    private DynamicBehaviourPool _burnerChips;
    [SerializeField]
    private DynamicBehaviourPool _extraTimeChips;

    [SerializeField]
    private DynamicBehaviourPool _scoreBubbles;

    [SerializeField]
    private TextMeshGamePool _comboBubbles;

    [SerializeField]
    private TextMeshGamePool _largeComboBubbles;

    [SerializeField]
    private FinalTextPool _finalComboBubbles;

    [SerializeField]
    private DynamicBehaviourPool _simpleBombs;
    [SerializeField]
    private DynamicBehaviourPool _verticalBombs;
    [SerializeField]
    private DynamicBehaviourPool _horizontalBombs;
    [SerializeField]
    private DynamicBehaviourPool _crossBombs;
    [SerializeField]
    private DynamicBehaviourPool _wildBombs;
    [SerializeField]
    private DynamicBehaviourPool _strikeBombs;
    [SerializeField]
    private DynamicBehaviourPool _coconutBombs;

    [SerializeField]
    private DynamicBehaviourPool _swipeEffects;

    [SerializeField]
    private DynamicBehaviourPool _lightningEffects;
    #endregion

    #region Initializing
    /// <summary>
    /// Instance is assigned only here, so calls made before this object's Awake see null.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }
    #endregion
    #region Singleton
    public static MatchPools Instance { get; private set; }
    #endregion
    #region Pools
    /// <summary>
    /// Returns the particle's GameObject, or null when the pooled object is not a PoolableParticle.
    /// </summary>
    public GameObject GetSplash()
    {
        PoolableParticle particle = _splashParticles.GetObject() as PoolableParticle;
        if (particle == null)
            return null;
        return particle.gameObject;
    }

    /// <summary>
    /// Score bubbles are sized by the board alone (w*h), without the buffer. Combo bubble pools use
    /// their own default count. Swipe, lightning and some bomb pools get fixed counts, while the
    /// burner, extra-time, cross, strike and coconut pools are not preloaded.
    /// </summary>
    public void PreloadChipPools(int w, int h)
    {
        int total = (w + _PRELOAD_BOARD_BUFFER) * (h + _PRELOAD_BOARD_BUFFER); // This might be excessive for big boards

        _simpleChips.Preload(total);
        _scoreBubbles.Preload(w * h);

        _comboBubbles.Preload();
        _largeComboBubbles.Preload();
        _finalComboBubbles.Preload();

        // Not including Burners or ExtraTime because they're rare.

        _swipeEffects.Preload(12);
        _lightningEffects.Preload(12);
        _simpleBombs.Preload(10);
        _verticalBombs.Preload(12);
        _horizontalBombs.Preload(12);
        _wildBombs.Preload(3);
    }    

    /// <summary>
    /// As with every getter here, the as cast returns null instead of throwing when the pooled
    /// object has a different type.
    /// </summary>
    public Chip GetSimpleChip()
    {
        return _simpleChips.GetObject() as Chip;
    }

    public Chip GetBurnerChip()
    {
        return _burnerChips.GetObject() as Chip;
    }

    public Chip GetExtraTimeChip()
    {
        return _extraTimeChips.GetObject() as Chip;
    }

    public ScoreBubble GetScoreBubble()
    {
        return _scoreBubbles.GetObject() as ScoreBubble;
    }

    public ComboBubble GetComboBubble()
    {
        return _comboBubbles.GetObject() as ComboBubble;
    }
    public ComboBubble GetLargeComboBubble()
    {
        return _largeComboBubbles.GetObject() as ComboBubble;
    }
    /// <summary>
    /// Draws from the FinalTextPool but returns the same ComboBubble type as the other combo
    /// getters.
    /// </summary>
    public ComboBubble GetFinalComboBubble()
    {
        return _finalComboBubbles.GetObject() as ComboBubble;
    }

    public PoolableParticle GetSwipeEffect()
    {
        return _swipeEffects.GetObject() as PoolableParticle;
    }

    public Lightning GetLightning()
    {
        return _lightningEffects.GetObject() as Lightning;
    }

    public Chip GetSimpleBomb()
    {
        return _simpleBombs.GetObject() as Chip;
    }

    public Chip GetVerticalBomb()
    {
        return _verticalBombs.GetObject() as Chip;
    }

    public Chip GetHorizontalBomb()
    {
        return _horizontalBombs.GetObject() as Chip;
    }

    public Chip GetCrossBomb()
    {
        return _crossBombs.GetObject() as Chip;
    }

    public Chip GetCoconutBomb()
    {
        return _coconutBombs.GetObject() as Chip;
    }

    public Chip GetWildBomb()
    {
        return _wildBombs.GetObject() as Chip;
    }
    public Chip GetStrikeBomb()
    {
        return _strikeBombs.GetObject() as Chip;
    }
    #endregion
}
