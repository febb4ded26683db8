/*
 * Holds prefabs for empty grid slots, border frames, stones, droppables and sugar-drop spaces.
 * Each GameObject getter returns a fresh Instantiate clone. Droppable sprites are picked through
 * the current profile's droppable mask rather than indexed directly.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ItemResources : MonoBehaviour
{
    [Header("Blank Grid Space")]
    
    // Resource name: empty_slot
    [SerializeField]
    private GameObject _emptySlot;

    // Resource name: border_frame
    [SerializeField]
    private GameObject _borderFrame;

    [Header("Droppable Items")]

    // Resource name: stone
    [SerializeField]
    private GameObject _stone;

    // Resource name: stone_crush
    [SerializeField]
    private GameObject _stoneCrush;

    // Resource name: sugar
    [SerializeField]
    [FormerlySerializedAs("_sugar")]
    [FormerlySerializedAs("sugar")]
    [Header("Multi-Droppables")]
    private GameObject _droppable;

    // Sprite list for determining which sprite to use for a droppable piece.
    [SerializeField]
    private Sprite[] _droppableSprites;

    [Header("Grid Drop Space")]

    // Resource: sugar_drop
    [SerializeField]
    private GameObject _sugarDrop;

    public GameObject GetEmptySlot()
    {
        return Instantiate(_emptySlot);
    }

    public GameObject GetBorderFrame()
    {
        return Instantiate(_borderFrame);
    }

    public GameObject GetStone()
    {
        return Instantiate(_stone);
    }

    public GameObject GetStoneCrush()
    {
        return Instantiate(_stoneCrush);
    }

    public GameObject GetDroppable()
    {
        return Instantiate(_droppable);
    }

    /// <summary>
    /// Does a two-level lookup. The index is clamped into the profile mask, the mask entry is read,
    /// and that value is clamped into the sprite array. Example: with mask length 3 and index 5,
    /// the index becomes 2; if mask[2] is 7 and there are 4 sprites, sprite 3 is returned. Both
    /// arrays need at least one entry.
    /// </summary>
    public Sprite GetDrppableSprite(int index)
    {
        index = Mathf.Clamp(index, 0, MatchMediator.CurrentProfile.droppableMask.Length - 1);
        index = MatchMediator.CurrentProfile.droppableMask[index];
        index = Mathf.Clamp(index, 0, _droppableSprites.Length - 1);
        return _droppableSprites[index];
    }

    public GameObject GetSugarDrop()
    {
        return Instantiate(_sugarDrop);
    }
}
