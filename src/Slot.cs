/*
 * One cell of the board at (x, y), with y growing upward. It holds the chip (through its
 * SlotForChip), an optional block and an optional jelly, and remembers on which sides walls stand.
 * Pointer events on the cell go to ControlAssistant: pressing on one cell and moving onto a
 * neighbour swaps their chips.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Slot : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerUpHandler
{
    public int x;
    public int y;
    /// <summary>
    /// New chips appear in an empty generator slot.
    /// </summary>
    public bool generator;
    public bool sugarDrop;
    public bool teleportTarget;

    // Links made at run time; not serialized, so a prefab never fills them with placeholders.
    [System.NonSerialized]
    public SlotForChip slotForChip;
    [System.NonSerialized]
    public BreakableBlock block;
    [System.NonSerialized]
    public Jelly jelly;

    private readonly bool[] _walls = new bool[9];

    /// <summary>
    /// The neighbouring slot on that side, or null at the edge or over a hole.
    /// </summary>
    public Slot this[Side side]
    {
        get
        {
            if (FieldAssistant.main == null)
            {
                return null;
            }
            return FieldAssistant.main.GetNearSlot(x, y, side);
        }
    }

    public Chip GetChip()
    {
        if (slotForChip == null)
        {
            return null;
        }
        return slotForChip.chip;
    }

    public BreakableBlock GetBlock()
    {
        return block;
    }

    public Jelly GetJelly()
    {
        return jelly;
    }

    public void SetWall(Side side)
    {
        _walls[(int)side] = true;
    }

    public bool HasWall(Side side)
    {
        return _walls[(int)side];
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (ControlAssistant.main != null)
        {
            ControlAssistant.main.Press(this);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (ControlAssistant.main != null)
        {
            ControlAssistant.main.Enter(this);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (ControlAssistant.main != null)
        {
            ControlAssistant.main.Release(this);
        }
    }
}
