/*
 * Holds one chapter's region, country, grid and reward identifiers, together with either a
 * purchase flag or a map of integer chip overrides.
 */
using System.Collections.Generic;

public class ChapterInformation
{
    public string region;
    public string country;
    public string gridId;
    public string rewardId;
    public bool purchaseProduct;
    public Dictionary<int, int> chipOverrides = new Dictionary<int, int>();

    public ChapterInformation(string reg, string cou, string griD, string rewardId, bool purchaseProduct)
    {
        this.region = reg;
        this.country = cou;
        this.gridId = griD;
        this.rewardId = rewardId;
        this.purchaseProduct = purchaseProduct;
    }

    /// <summary>
    /// Replaces the default empty dictionary with the given map, which may be null; purchaseProduct
    /// stays false.
    /// </summary>
    public ChapterInformation(string reg, string cou, string griD, string rewardId, Dictionary<int, int> overrides)
    {
        this.region = reg;
        this.country = cou;
        this.gridId = griD;
        this.rewardId = rewardId;
        this.chipOverrides = overrides;
    }
}
