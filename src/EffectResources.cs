/*
 * Holds prefabs for score popups, teleport, external and bomb-mix effects, all assigned in the
 * inspector. Most getters clone a prefab with Instantiate, so each call returns a new scene object
 * that the caller then owns. GetLightning and GetSplash go through the MatchPools singleton
 * instead, and return null when no pool instance exists. The spatula, blowtorch, airdrop and swap
 * getters return the prefab itself without cloning, so callers must instantiate it themselves.
 * GetMix turns a string key into a cloned mix effect that has already been handed its bomb pair.
 */
using UnityEngine;

public class EffectResources : MonoBehaviour
{
    [Header("Score Display")]

    // Score nugget resource.
    [SerializeField]
    private GameObject _scoreBubble;

    // Combo text resource.
    [SerializeField]
    private GameObject _comboBubble;

    [Header("Teleport Effects")]

    // Teleport resource.
    [SerializeField]
    private GameObject _teleport;

    // Teleport resource. Used for burst.
    [SerializeField]
    private GameObject _teleportExit;

    // Teleport resource. Used for continuous effect.
    [SerializeField]
    private GameObject _teleportEffect;

    // Teleport resource. Used for burst.
    [SerializeField]
    private GameObject _teleportExitEffect;

    [Header("External Effects")]

    // Ash burst resource.
    [SerializeField]
    private GameObject _ashPuff;

    // Special ingredient plume.
    [SerializeField]
    private GameObject _specialIngPlume;

    // Spatula slap resource*.
    [SerializeField]
    private GameObject _spatulaSlap;

    // Blowtorch puff.
    [SerializeField]
    private GameObject _blowtorch;

    [SerializeField]
    private GameObject _airdrop;

    [SerializeField]
    private GameObject _swapper;

    // Main Calling this chef battle effect pool.
    [SerializeField]
    private ChefBattleEffects _chefBattleEffects;

    [Header("Mix Effects")]
    
    // Cross + Cross effect.
    [SerializeField]
    private GameObject _crossCrossMix;

    // Cross + Color effect.
    [SerializeField]
    private GameObject _crossColorMix;

    // Color + Color effect.
    [SerializeField]
    private GameObject _colorColorMix;

    // Simple + Color effect.
    [SerializeField]
    private GameObject _simpleColorMix;

    // Simple + Cross effect.
    [SerializeField]
    private GameObject _simpleCrossMix;

    // Simple + Simple effect.
    [SerializeField]
    private GameObject _simpleSimpleMix;

    // Line + Line effect.
    [SerializeField]
    private GameObject _lineLineMix;

    public GameObject GetScoreBubble()
    {
        return Instantiate(_scoreBubble);
    }

    public GameObject GetComboBubble()
    {
        return Instantiate(_comboBubble);
    }

    public Lightning GetLightning()
    {
        // Without a live pool there is nothing to fetch, so callers must handle a null result.
        if (MatchPools.Instance == null)
        {
            return null;
        }

        return MatchPools.Instance.GetLightning();
    }

    public GameObject GetTeleportEntry()
    {
        return Instantiate(_teleport);
    }

    public GameObject GetTeleportExit()
    {
        return Instantiate(_teleportExit);
    }

    public GameObject GetTeleportEntryEffect()
    {
        return Instantiate(_teleportEffect);
    }

    public GameObject GetTeleportExitEffect()
    {
        return Instantiate(_teleportExitEffect);
    }

    public GameObject GetSplash()
    {
        if (MatchPools.Instance == null)
        {
            return null;
        }

        return MatchPools.Instance.GetSplash();
    }

    public GameObject GetSpecialIngPlume()
    {
        return Instantiate(_specialIngPlume);
    }

    public GameObject GetAsh()
    {
        return Instantiate(_ashPuff);
    }

    /// <summary>
    /// Picks the prefab by an exact, case-sensitive string match. Any other key, including null,
    /// falls through to the Simple + Simple effect.
    /// </summary>
    public BombMixEffect GetMix(string mix, BombPair pair)
    {
        switch (mix)
        {
            case "CrossCrossMixEffect":
                // Instantiating a component clones its whole GameObject and returns the component
                // on the copy. GivePair is then called on that copy, never on the prefab.
                return Instantiate(_crossCrossMix.GetComponent<BombMixEffect>()).GivePair(pair);
            case "SimpleSimpleMixEffect":
                return Instantiate(_simpleSimpleMix.GetComponent<BombMixEffect>()).GivePair(pair);
            case "ColorColorMixEffect":
                return Instantiate(_colorColorMix.GetComponent<BombMixEffect>()).GivePair(pair);
            case "SimpleCrossMixEffect":
                return Instantiate(_simpleCrossMix.GetComponent<BombMixEffect>()).GivePair(pair);
            case "CrossColorMixEffect":
                return Instantiate(_crossColorMix.GetComponent<BombMixEffect>()).GivePair(pair);
            case "SimpleColorMixEffect":
                return Instantiate(_simpleColorMix.GetComponent<BombMixEffect>()).GivePair(pair);
            case "LineLineMixEffect":
                return Instantiate(_lineLineMix.GetComponent<BombMixEffect>()).GivePair(pair);
            default:
                return Instantiate(_simpleSimpleMix.GetComponent<BombMixEffect>()).GivePair(pair);
        }
    }

    /// <summary>
    /// Returns the prefab asset, not a clone. Changing or destroying it affects the shared asset.
    /// </summary>
    public GameObject GetSpatulaResource()
    {
        return _spatulaSlap;
    }

    public GameObject GetBlowtorchResource()
    {
        return _blowtorch;
    }

    public GameObject GetAirdropResource()
    {
        return _airdrop;
    }

    public GameObject GetSwapResource()
    {
        return _swapper;
    }

    /// <summary>
    /// Clones the prefab's GameObject and returns the ChefBattleEffects component on the new copy.
    /// </summary>
    public ChefBattleEffects GetChefBattleEffects()
    {
        return Instantiate(_chefBattleEffects);
    }
}
