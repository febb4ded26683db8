/*
 * Supplies chip visuals by colour index and hands out pooled chips and bombs already set to a
 * colour. Each factory takes a Chip from MatchPools, casts its Destroyable to the expected type
 * and initialises it with the index. It returns null when the pool instance or a pooled chip is
 * missing, and returns the chip uninitialised when the cast fails. The lookup methods first remap
 * the index through ChipMediator.GetChipOverride and then clamp it into the _chips table.
 */
using UnityEngine;

/// <summary>
/// Holds references to prefabs and sprites used for chips as well as factory functions.
/// </summary>
public class ChipResources : MonoBehaviour
{
    [System.Serializable]
    public struct ChipData
    {
        public string name;
        public Sprite sprite;
        public Sprite perfectSprite;
        public Sprite[] destructionSprites;
        public GameObject destructionParticle;
        public Color color;
        public Color scoreColor;
    }

    [SerializeField] private ChipData[] _chips;

    [SerializeField] private GameObject _simpleChip;
    [SerializeField] private GameObject _simpleBomb;
    [SerializeField] private GameObject _crossBomb;
    [SerializeField] private GameObject _horizontalBomb;
    [SerializeField] private GameObject _verticalBomb;
    [SerializeField] private GameObject _wildBomb;

    public Chip GetChip(int index)
    {
        if (MatchPools.Instance == null) return null;

        // The pooled chip only receives its colour through Init, so a Destroyable that is not a
        // SimpleChip keeps whatever state the pool left on it.
        var chip = MatchPools.Instance.GetSimpleChip();
        if (chip == null) return null;
        
        var simpleChip = chip.Destroyable as SimpleChip;
        
        if(simpleChip != null) simpleChip.Init(index, false);
        return chip;
    }

    public Chip GetBurnerChip(int index, int countdown)
    {
        if (MatchPools.Instance == null) return null;

        var chip = MatchPools.Instance.GetBurnerChip();
        if(chip == null) return null;
        
        var burnerChip = chip.Destroyable as BurnerChip;
        
        if(burnerChip != null) 
        {
            burnerChip.Init(index, false);
            burnerChip.SetCount(countdown);
        }
        
        return chip;
    }

    public Chip GetExtraTimeChip(int index, int amount = 5)
    {
        if (MatchPools.Instance == null) return null;

        var chip = MatchPools.Instance.GetExtraTimeChip();
        if(chip == null) return null;
        
        var extraTimeChip = chip.Destroyable as ExtraTimeChip;
        
        if(extraTimeChip != null) 
        {
            // The amount is set before Init here, the reverse of the burner chip's order. The
            // default of 5 applies when the caller passes none.
            extraTimeChip.SetAmount(amount);
            extraTimeChip.Init(index, false);
        }
        
        return chip;
    }

    /// <summary>
    /// The bomb factories below all follow this shape: a pool lookup, a type check on Destroyable,
    /// then Init with the colour index alone.
    /// </summary>
    public Chip GetSimpleBomb(int index)
    {
        if (MatchPools.Instance == null) return null;

        var bomb = MatchPools.Instance.GetSimpleBomb();
        if (bomb == null) return null;
        
        var simpleBomb = bomb.Destroyable as SimpleBomb;
        if(simpleBomb != null) simpleBomb.Init(index);
        
        return bomb;
    }

    public Chip GetCrossBomb(int index)
    {
        if (MatchPools.Instance == null) return null;

        var bomb = MatchPools.Instance.GetCrossBomb();
        if(bomb == null) return null;
        
        var crossBomb = bomb.Destroyable as CrossBomb;
        if(crossBomb != null) crossBomb.Init(index);
        
        return bomb;
    }

    public GameObject GetColorBomb(int index)
    {
        throw new System.Exception("Color bomb should not be used!");
    }

    public Chip GetHorizontalBomb(int index)
    {
        if (MatchPools.Instance == null) return null;

        var bomb = MatchPools.Instance.GetHorizontalBomb();
        if(bomb == null) return null;
        
        var horizontalBomb = bomb.Destroyable as HorizontalBomb;
        if(horizontalBomb != null) horizontalBomb.Init(index);
        
        return bomb;
    }

    public Chip GetVerticalBomb(int index)
    {
        if (MatchPools.Instance == null) return null;

        var bomb = MatchPools.Instance.GetVerticalBomb();
        if(bomb == null) return null;
        
        var verticalBomb = bomb.Destroyable as VerticalBomb;
        if(verticalBomb != null) verticalBomb.Init(index);
        
        return bomb;
    }
    public Chip GetStrikeBomb(int index)
    {
        if (MatchPools.Instance == null) return null;

        var bomb = MatchPools.Instance.GetStrikeBomb();
        if(bomb == null) return null;
        
        var strikeBomb = bomb.Destroyable as StrikeBomb;
        if(strikeBomb != null) strikeBomb.Init(index);
        
        return bomb;
    }

    public Chip GetCoconutBomb(int index)
    {
        if (MatchPools.Instance == null) return null;

        var bomb = MatchPools.Instance.GetCoconutBomb();
        if(bomb == null) return null;
        
        var cocoBomb = bomb.Destroyable as CoconutBomb;
        if(cocoBomb != null) cocoBomb.Init(index);
        
        return bomb;
    }

    public Chip GetWildBomb(int index)
    {
        if (MatchPools.Instance == null) return null;

        var bomb = MatchPools.Instance.GetWildBomb();
        if (bomb == null) return null;
        
        var wildbomb = bomb.Destroyable as WildBomb;
        if(wildbomb != null) wildbomb.Init(index);
        
        return bomb;
    }

    public Sprite GetSprite(int index)
    {
        index = ChipMediator.GetChipOverride(index);
        // With five entries, an overridden index of 7 clamps to 4 and -1 clamps to 0, so an
        // unknown colour shows the last or first sprite instead of throwing.
        return _chips[Mathf.Clamp(index, 0, _chips.Length - 1)].sprite;
    }
    
    public Sprite GetPerfectSprite(int index)
    {
        index = ChipMediator.GetChipOverride(index);
        return _chips[Mathf.Clamp(index, 0, _chips.Length - 1)].perfectSprite;
    }
    
    public Sprite GetDestructionSprite(int index)
    {
        index = ChipMediator.GetChipOverride(index);
        var spriteArray = _chips[Mathf.Clamp(index, 0, _chips.Length - 1)].destructionSprites;

        if (spriteArray == null || spriteArray.Length <= 0) return null;
        
        // The int overload of Random.Range excludes its upper bound, so every destruction sprite,
        // the last one included, can be picked. An empty or missing array gives null.
        var subIndex = Random.Range(0, spriteArray.Length);
        return spriteArray[subIndex];
    }
    
    public GameObject GetDestructionParticle(int index)
    {
        index = ChipMediator.GetChipOverride(index);
        var prefab = _chips[Mathf.Clamp(index, 0, _chips.Length - 1)].destructionParticle;
        // Each call instantiates a new copy of the prefab, which the caller then owns and has to
        // destroy.
        return prefab != null ? Instantiate(prefab) : null;
    }
    
    public Color GetColor(int index)
    {
        index = ChipMediator.GetChipOverride(index);
        // A negative index after the override gives white rather than clamping to the first
        // entry's colour.
        if (index < 0) return Color.white;
        else return _chips[Mathf.Clamp(index, 0, _chips.Length - 1)].color;
    }
    public Color GetScoreColor(int index)
    {
        index = ChipMediator.GetChipOverride(index);
        // Follows the same rule as GetColor but reads scoreColor.
        if (index < 0) return Color.white;
        else return _chips[Mathf.Clamp(index, 0, _chips.Length - 1)].scoreColor;
    }
    
    public int GetChipCount()
    {
        return _chips.Length;
    }
}
