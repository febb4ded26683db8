/*
 * Static access point to four resource groups: chips, obstacles, items and effects. The backing
 * instance is resolved lazily, in this order: the cached one, then any MatchResources in the
 * scene, then a clone of the "MatchThree/MatchResources" prefab kept across scene loads. Awake and
 * Start claim the slot only when it is empty, so the first registered instance is kept. Each
 * static getter returns null when no instance can be found.
 */
using UnityEngine;

public class MatchResources : MonoBehaviour
{
    /// <summary>
    /// Resources for the re-usable pieces in a match.
    /// </summary>
    [SerializeField]
    private ChipResources _chipResources;

    [SerializeField]
    private ObstacleResources _obstacleResources;

    [SerializeField]
    private ItemResources _itemResources;

    [SerializeField]
    private EffectResources _effectResources;

    private static MatchResources _instance;

    /// <summary>
    /// Internal access. Ensures all values are accessed from a single instance.
    /// </summary>
    private static MatchResources _Instance
    {
        get
        {
            // Child instance used if exists.
            if (_instance == null)
            {
                // Unity's null check also treats a destroyed instance as null, so a destroyed
                // cache triggers a fresh search.
                _instance = FindObjectOfType<MatchResources>();
            }

            if (_instance != null)
            {
                return _instance;
            }
            
            // Else a global resource must be loaded.
            MatchResources mr = Resources.Load<MatchResources>("MatchThree/MatchResources");

            if (mr != null)
            {
                // The prefab asset is cloned rather than used directly, and DontDestroyOnLoad lets
                // the clone survive scene changes.
                MatchResources nMR = GameObject.Instantiate(mr);
                GameObject.DontDestroyOnLoad(nMR);
                nMR.name = "MatchResources";

                _instance = nMR.GetComponent<MatchResources>();

                // Fail check.
                if (_instance == null)
                {
                    Destroy(nMR);
                }
                
                return _instance;
            }

            return null;
        }
    }

    void Start()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    void Awake()
    {
        // The first instance to wake wins. A later MatchResources in the scene does not replace
        // it.
        if (_instance == null)
        {
            _instance = this;
        }
    }

    #region GetResources

    public static ChipResources Chips
    {
        get
        {
            // Each call to _Instance may search the scene or load the prefab again while nothing
            // is cached.
            if (_Instance == null)
            {
                return null;
            }

            return _Instance._chipResources;
        }
    }

    public static ObstacleResources Obstacle
    {
        get
        {
            if (_Instance == null)
            {
                return null;
            }

            return _Instance._obstacleResources;
        }
    }
    
    public static ItemResources Item
    {
        get
        {
            if (_Instance == null)
            {
                return null;
            }

            return _Instance._itemResources;
        }
    }

    public static EffectResources Effect
    {
        get
        {
            if (_Instance == null)
            {
                return null;
            }

            return _Instance._effectResources;
        }
    }

    #endregion
}
