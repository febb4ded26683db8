/*
 * Draws a block as four quarter sections so that touching blocks of the same kind merge into one
 * seamless shape. Each quarter holds five arrays of sprite objects, one array per edge shape, and
 * each array holds interchangeable variants. RebuildSprite reads the eight neighbouring slots and
 * picks one shape per quarter. SetTilePart and SetSection then show a single variant of that shape
 * and hide everything else. Placing or removing a block changes its neighbours' seams, so
 * RebuildWithNeighbors redraws them as well.
 */
using UnityEngine;

/// <summary>
/// Base class for blocks that use a small sprite grid to create larger seamless shapes.
/// </summary>
public abstract class TilableBlock : BlockInterface
{
    protected enum SpriteType
    {
        Filled,
        Horizontal,
        Vertical,
        Corner,
        InverseCorner
    }

    protected enum TilePart
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    [System.Serializable]
    protected struct TileSection
    {
        public GameObject[] corner;
        public GameObject[] inverseCorner;
        public GameObject[] horizontal;
        public GameObject[] vertical;
        public GameObject[] filled;
    }

    /// <summary>
    /// Random.Range on ints excludes its upper bound, so UpdateVariant picks from 0 up to and
    /// including this value. An array with fewer entries than that reuses its last entry through
    /// the clamp in EnableSingle.
    /// </summary>
    [SerializeField, Header("Tiling Sprites")]
    private int _variantMaximum =  default;
    [SerializeField] private TileSection _topLeft = default;
    [SerializeField] private TileSection _topRight = default;
    [SerializeField] private TileSection _bottomLeft = default;
    [SerializeField] private TileSection _bottomRight = default;

    public int Variant { get; protected set; } = default;
    /// <summary>
    /// Changing this does not redraw anything. Sprites follow only after RebuildWithNeighbors, or
    /// after RebuildSprite on each affected block.
    /// </summary>
    private bool _connectable = true;

    /// <summary>
    /// When false this tile does not connect to its neighbors.
    /// </summary>
    public bool Connectable
    {
        get => _connectable;
        set => _connectable = value;
    }

    /// <summary>
    /// Shows exactly one object, the one at Variant clamped into the array, and hides the rest.
    /// With 3 entries, a Variant of 5 shows index 2. Null entries are skipped, and an empty or null
    /// array is left untouched.
    /// </summary>
    private void EnableSingle(ref GameObject[] partArray)
    {
        if (partArray == null || partArray.Length == 0) return;
        
        var safeIndex = Mathf.Clamp(Variant, 0, partArray.Length - 1);

        for(var i = 0; i < partArray.Length; ++i)
        {
            if (partArray[i] == null) continue;
            partArray[i].SetActive(i == safeIndex);
        }
    }

    private void DisableAll(ref GameObject[] partArray)
    {
        if (partArray == null) return;

        for(var i = 0; i < partArray.Length; ++i)
        {
            if (partArray[i] == null) continue;
            partArray[i].SetActive(false); 
        }
    }

    private void SetArrayStatus(ref GameObject[] partArray, bool isActive)
    {
        if (isActive) EnableSingle(ref partArray);
        else DisableAll(ref partArray);
    }

    /// <summary>
    /// Only the array matching the type can end up visible, so calling this again with another type
    /// swaps the quarter's look completely.
    /// </summary>
    protected void SetSection(ref TileSection section, SpriteType type)
    {
        SetArrayStatus(ref section.filled, type == SpriteType.Filled);
        SetArrayStatus(ref section.horizontal, type == SpriteType.Horizontal);
        SetArrayStatus(ref section.vertical, type == SpriteType.Vertical);
        SetArrayStatus(ref section.corner, type == SpriteType.Corner);
        SetArrayStatus(ref section.inverseCorner, type == SpriteType.InverseCorner);
    }

    protected void SetTilePart(TilePart part, SpriteType type)
    {
        switch (part)
        {
            case TilePart.TopLeft:
                SetSection(ref _topLeft, type);
                break;
            case TilePart.TopRight:
                SetSection(ref _topRight, type);
                break;
            case TilePart.BottomLeft:
                SetSection(ref _bottomLeft, type);
                break;
            case TilePart.BottomRight:
                SetSection(ref _bottomRight, type);
                break;
        }
    }

    /// <summary>
    /// The new variant only appears after the next RebuildSprite, since nothing here touches the
    /// sprite objects.
    /// </summary>
    protected void UpdateVariant()
    {
        Variant = UnityEngine.Random.Range(0, _variantMaximum + 1);
    }

    /// <summary>
    /// Unique identifier for this block type. Must implemented in derived classes.
    /// </summary>
    public abstract int TileId { get; }

    /// <summary>
    /// A side counts as joined only when both this block and the neighbour are connectable and
    /// share a TileId. A missing slot, or a slot without a tilable block, gives false.
    /// </summary>
    protected bool HasMatchingTile(Side side)
    {
        if(!Connectable) return false;
        var nearSlot = slot[side];
        if(nearSlot == null) return false;
        var nearBlock = nearSlot.GetBlock() as TilableBlock;
        if (nearBlock == null) return false;

        return nearBlock.TileId == TileId && nearBlock.Connectable;
    }

    /// <summary>
    /// Rebuilds the sprites around the block side if it is of the same type.
    /// </summary>
    protected void RebuildSide(Side side)
    {
        // Connectable is not checked here, so a non-connectable neighbour of the same type is
        // still redrawn and can drop its seam toward this block.
        var nearSlot = slot[side];
        if (nearSlot == null) return;

        var nearBlock = nearSlot.GetBlock() as TilableBlock;
        if (nearBlock == null) return;
        if(nearBlock.TileId != TileId) return;
        nearBlock.RebuildSprite();
    }

    /// <summary>
    /// Rebuilds all sprite parts around the tile depending on its neighbors.
    /// </summary>
    public void RebuildSprite()
    {
        if(slot == null) return;

        // Each quarter looks at its two edge neighbours and the diagonal between them. Both edges
        // plus the diagonal give Filled, and both edges without the diagonal give InverseCorner.
        // Otherwise a vertical match gives Vertical, a horizontal match gives Horizontal, and no
        // match gives Corner. For example, blocks above and to the left but none above-left make
        // the top-left quarter an InverseCorner.
        var topLeftMatch = HasMatchingTile(Side.TopLeft);
        var leftMatch = HasMatchingTile(Side.Left);
        var topMatch = HasMatchingTile(Side.Top);

        if (topLeftMatch && leftMatch && topMatch) SetTilePart(TilePart.TopLeft, SpriteType.Filled);
        else if (leftMatch && topMatch) SetTilePart(TilePart.TopLeft, SpriteType.InverseCorner);
        else if (topMatch) SetTilePart(TilePart.TopLeft, SpriteType.Vertical);
        else if (leftMatch) SetTilePart(TilePart.TopLeft, SpriteType.Horizontal);
        else SetTilePart(TilePart.TopLeft, SpriteType.Corner);

        var topRightMatch = HasMatchingTile(Side.TopRight);
        var rightMatch = HasMatchingTile(Side.Right);

        if (topRightMatch && rightMatch && topMatch) SetTilePart(TilePart.TopRight, SpriteType.Filled);
        else if (rightMatch && topMatch) SetTilePart(TilePart.TopRight, SpriteType.InverseCorner);
        else if (topMatch) SetTilePart(TilePart.TopRight, SpriteType.Vertical);
        else if (rightMatch) SetTilePart(TilePart.TopRight, SpriteType.Horizontal);
        else SetTilePart(TilePart.TopRight, SpriteType.Corner);

        var bottomLeftMatch = HasMatchingTile(Side.BottomLeft);
        var bottomMatch = HasMatchingTile(Side.Bottom);
        
        if(bottomLeftMatch && leftMatch && bottomMatch) SetTilePart(TilePart.BottomLeft, SpriteType.Filled);
        else if(leftMatch && bottomMatch) SetTilePart(TilePart.BottomLeft, SpriteType.InverseCorner);
        else if(bottomMatch) SetTilePart(TilePart.BottomLeft, SpriteType.Vertical);
        else if(leftMatch) SetTilePart(TilePart.BottomLeft, SpriteType.Horizontal);
        else SetTilePart(TilePart.BottomLeft, SpriteType.Corner);
        
        var bottomRightMatch = HasMatchingTile(Side.BottomRight);
        
        if (bottomRightMatch && rightMatch && bottomMatch) SetTilePart(TilePart.BottomRight, SpriteType.Filled);
        else if (rightMatch && bottomMatch) SetTilePart(TilePart.BottomRight, SpriteType.InverseCorner);
        else if (bottomMatch) SetTilePart(TilePart.BottomRight, SpriteType.Vertical);
        else if (rightMatch) SetTilePart(TilePart.BottomRight, SpriteType.Horizontal);
        else SetTilePart(TilePart.BottomRight, SpriteType.Corner);
    }

    /// <summary>
    /// Rebuilds the sprites of neighboring slots only.
    /// </summary>
    public void RebuildNeighbors()
    {
        // Each same-type neighbour rebuilds from its own surroundings, so the order of the sides
        // does not change the result.
        if(slot == null) return;

        RebuildSide(Side.TopLeft);
        RebuildSide(Side.Top);
        RebuildSide(Side.TopRight);
        RebuildSide(Side.Left);
        RebuildSide(Side.Right);
        RebuildSide(Side.BottomLeft);
        RebuildSide(Side.Bottom);
        RebuildSide(Side.BottomRight);
    }

    /// <summary>
    /// Rebuilds sprites of the current slot and its surroundings.
    /// </summary>
    public void RebuildWithNeighbors()
    {
        if(slot == null) return;
        // This block is drawn first and then its eight neighbours, because their seams depend on
        // whether this block is present.
        RebuildSprite();
        RebuildNeighbors();
    }

}
