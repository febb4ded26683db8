/*
 * Holds prefabs for block, ice, jelly, weed, branch and wall obstacles, and the crush effects for
 * most of them. Each getter returns a new Instantiate clone, which the caller places and later
 * destroys. Plate crushes are kept as an indexed array chosen by GetPlateCrush.
 */
using UnityEngine;

public class ObstacleResources : MonoBehaviour
{
    [Header("Block")]

    [SerializeField]
    private GameObject _block;

    // Resource: block_crush
    [SerializeField]
    private GameObject _blockCrush;

    /// <summary>
    /// Crush variants, chosen by clamped index in GetPlateCrush.
    /// </summary>
    [SerializeField]
    private GameObject[] _plateCrush;

    [Header("Ice")]

    // Resource: ice_block
    [SerializeField]
    private GameObject _ice;

    // Resource: ice_block_crush
    [SerializeField]
    private GameObject _iceCrush;

    [Header("Jelly")]

    // Resource: jelly_block
    [SerializeField]
    private GameObject _jelly;

    // Resource: jelly_block_crush
    [SerializeField]
    private GameObject _jellyCrush;

    [Header("Weed")]

    // Resource: weed_block
    [SerializeField]
    private GameObject _weed;

    // Resource: weed_block_crush
    [SerializeField]
    private GameObject _weedCrush;

    [Header("Branch")]

    // Resource: branch_block
    [SerializeField]
    private GameObject _branch;

    // Resource: branch_block_crush
    [SerializeField]
    private GameObject _branchCrush;

    [Header("Wall")]

    // Resource: wall_block
    [SerializeField]
    private GameObject _wall;

    /// <summary>
    /// Every call creates a new object, so repeated calls never share one block.
    /// </summary>
    public GameObject GetBlock()
    {
        return Instantiate(_block);
    }

    public GameObject GetBlockCrush()
    {
        return Instantiate(_blockCrush);
    }

    /// <summary>
    /// Out-of-range indices are clamped instead of throwing. With 3 entries, index 7 gives entry 2
    /// and index -1 gives entry 0. The array needs at least one entry.
    /// </summary>
    public GameObject GetPlateCrush(int index)
    {
        index = Mathf.Clamp(index, 0, _plateCrush.Length - 1);
        return Instantiate(_plateCrush[index]);
    }

    public GameObject GetIce()
    {
        return Instantiate(_ice);
    }

    public GameObject GetIceCrush()
    {
        return Instantiate(_iceCrush);
    }

    public GameObject GetJelly()
    {
        return Instantiate(_jelly);
    }

    public GameObject GetJellyCrush()
    {
        return Instantiate(_jellyCrush);
    }

    public GameObject GetWeed()
    {
        return Instantiate(_weed);
    }

    public GameObject GetWeedCrush()
    {
        return Instantiate(_weedCrush);
    }

    public GameObject GetBranch()
    {
        return Instantiate(_branch);
    }

    public GameObject GetBranchCrush()
    {
        return Instantiate(_branchCrush);
    }

    public GameObject GetWall()
    {
        return Instantiate(_wall);
    }
}
