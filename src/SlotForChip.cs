/*
 * The chip holder of a board slot: it keeps the chip that sits in the slot and, each frame, slides
 * that chip toward the slot, so falling and swapped chips move into place. A chip whose
 * ignoreParentTicker flag is set is left where it is.
 */
using UnityEngine;

public class SlotForChip : MonoBehaviour
{
    /// <summary>
    /// Units per second; one slot is one unit.
    /// </summary>
    private const float _SPEED = 12f;

    [System.NonSerialized]
    public Slot slot;
    [System.NonSerialized]
    public Chip chip;

    private void Awake()
    {
        if (slot == null)
        {
            slot = GetComponent<Slot>();
        }
    }

    public Chip GetChip()
    {
        return chip;
    }

    /// <summary>
    /// Takes the chip from the slot it was in (if that slot still holds it) and parents it here;
    /// the chip keeps its world position and slides in on the following frames.
    /// </summary>
    public void SetChip(Chip newChip)
    {
        if (newChip != null && newChip.parentSlot != null && newChip.parentSlot != this && newChip.parentSlot.chip == newChip)
        {
            newChip.parentSlot.chip = null;
        }

        chip = newChip;
        if (newChip == null)
        {
            return;
        }

        newChip.parentSlot = this;
        newChip.transform.SetParent(transform, true);
        newChip.move = newChip.transform.localPosition != Vector3.zero;
        newChip.gameObject.name = newChip.GetName();
    }

    private void Update()
    {
        if (chip == null || chip.ignoreParentTicker)
        {
            return;
        }

        Vector3 pos = chip.transform.localPosition;
        if (pos == Vector3.zero)
        {
            chip.move = false;
            return;
        }

        chip.transform.localPosition = Vector3.MoveTowards(pos, Vector3.zero, _SPEED * Time.deltaTime);
        chip.move = chip.transform.localPosition != Vector3.zero;
    }
}
