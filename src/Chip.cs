/*
 * A piece on the board. It carries its colour id and type, the link to the holder of the slot it
 * sits in, and the flags that bombs, boosters and the session read. DestroyChip hands the work to
 * the ChipDestroyable beside it (a simple chip, a bomb, a stone...), which removes the chip from
 * its slot and returns it to its pool when done. The chip is named after its colour and kind, so
 * the board can be read by eye. Pointer events on a chip go to the slot that holds it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class Chip : PoolableMonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerUpHandler
{
    /// <summary>
    /// Raised with the colour id each time a chip starts to be destroyed.
    /// </summary>
    public static event Action<int> OnChipDestroy;

    private static readonly string[] _colorNames = { "Red", "Orange", "Yellow", "Green", "Blue", "Purple", "Pink", "White" };

    [System.NonSerialized]
    public SlotForChip parentSlot;
    /// <summary>
    /// Colour index; -1 for pieces without a colour (stones, wild bombs).
    /// </summary>
    public int id;
    public string chipType = "SimpleChip";

    public bool destroying;
    public bool disintegrate;
    public bool destroyable = true;
    public bool can_move = true;
    /// <summary>
    /// True while the chip slides toward its slot.
    /// </summary>
    public bool move;
    public bool ignoreParentTicker;
    public bool instaMix;
    public bool perfect;

    private ChipDestroyable _destroyable;

    public ChipDestroyable Destroyable
    {
        get
        {
            if (_destroyable == null)
            {
                _destroyable = GetComponent<ChipDestroyable>();
            }
            return _destroyable;
        }
    }

    public static string ColorName(int colorId)
    {
        if (colorId >= 0 && colorId < _colorNames.Length)
        {
            return _colorNames[colorId];
        }
        return "Color" + colorId;
    }

    /// <summary>
    /// "Red" for a plain chip, "Red_HorizontalBomb" for a coloured special, "WildBomb" or
    /// "StoneChip" for pieces without a colour.
    /// </summary>
    public string GetName()
    {
        string kind = (Destroyable == null || Destroyable.GetType() == typeof(SimpleChip)) ? string.Empty : Destroyable.GetType().Name;
        if (id < 0)
        {
            return kind.Length > 0 ? kind : chipType;
        }
        return kind.Length > 0 ? ColorName(id) + "_" + kind : ColorName(id);
    }

    /// <summary>
    /// A chip can take part in a line when it has a colour, rests in a slot and is not already
    /// being destroyed.
    /// </summary>
    public bool IsMatcheble()
    {
        if (id < 0 || destroying || move || parentSlot == null)
        {
            return false;
        }
        return Destroyable == null || !Destroyable.DoesBlockSpecials();
    }

    public void DestroyChip()
    {
        if (destroying || !destroyable)
        {
            return;
        }
        destroying = true;
        int colorId = id;

        if (Destroyable != null)
        {
            Destroyable.DestroyFromChip();
        }
        else
        {
            ParentRemove();
            Return();
        }

        // A bomb born in the current event refuses and clears destroying: it is not counted.
        if (!destroying)
        {
            return;
        }
        if (SessionAssistant.main != null)
        {
            SessionAssistant.main.ChipDestroyed(this);
        }
        if (OnChipDestroy != null)
        {
            OnChipDestroy(colorId);
        }
        if (Destroyable is BaseBomb)
        {
            AchievementTriggers.UpdateBomb();
        }
    }

    /// <summary>
    /// Leaves the slot. The slot is cleared only if it still holds this chip, so a chip that was
    /// already replaced does not take its successor out.
    /// </summary>
    public void ParentRemove()
    {
        if (parentSlot == null)
        {
            return;
        }
        if (parentSlot.chip == this)
        {
            parentSlot.chip = null;
        }
        parentSlot = null;
    }

    public override void Begin()
    {
        base.Begin();
        gameObject.SetActive(true);
    }

    public override void Return()
    {
        ParentRemove();
        if (Destroyable != null)
        {
            Destroyable.OnChipReturn();
        }

        destroying = false;
        disintegrate = false;
        destroyable = true;
        can_move = true;
        move = false;
        ignoreParentTicker = false;
        instaMix = false;
        perfect = false;

        Component pool = Pool as Component;
        if (pool != null)
        {
            transform.SetParent(pool.transform, false);
        }
        base.Return();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (parentSlot != null && parentSlot.slot != null)
        {
            parentSlot.slot.OnPointerDown(eventData);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (parentSlot != null && parentSlot.slot != null)
        {
            parentSlot.slot.OnPointerEnter(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (parentSlot != null && parentSlot.slot != null)
        {
            parentSlot.slot.OnPointerUp(eventData);
        }
    }
}
