/*
 * A plain coloured chip. Init sets its colour (and the perfect flag) and draws it; destroying it
 * holds the session's matching count for a short moment, then takes it off its slot and returns
 * it to the pool. BurnerChip and ExtraTimeChip build on it.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Chip))]
public class SimpleChip : ChipDestroyable
{
    [System.NonSerialized]
    public Chip chip;
    public SpriteRenderer spriteRenderer;

    private bool mMatching = false;

    /// <summary>
    /// Changes SessionAssistant.main.matching only on a real transition, so setting the same value
    /// twice never counts twice.
    /// </summary>
    public bool matching
    {
        get { return mMatching; }
        set
        {
            if (value == mMatching)
            {
                return;
            }
            mMatching = value;
            if (SessionAssistant.main == null)
            {
                return;
            }
            if (mMatching)
            {
                SessionAssistant.main.matching++;
            }
            else
            {
                SessionAssistant.main.matching--;
            }
        }
    }

    private void Awake()
    {
        chip = GetComponent<Chip>();
    }

    private void OnDestroy()
    {
        matching = false;
    }

    public virtual void Init(int id, bool perfect = false)
    {
        if (chip == null)
        {
            chip = GetComponent<Chip>();
        }
        chip.id = id;
        chip.perfect = perfect;
        chip.chipType = "SimpleChip";
        UpdateGraphic(id, perfect);
    }

    protected virtual void UpdateGraphic(int id, bool perfect)
    {
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        if (spriteRenderer == null || MatchResources.Chips == null)
        {
            return;
        }
        spriteRenderer.sprite = perfect ? MatchResources.Chips.GetPerfectSprite(id) : MatchResources.Chips.GetSprite(id);
    }

    public override void OnChipReturn()
    {
        base.OnChipReturn();
        matching = false;
    }

    public override void DestroyFromChip()
    {
        StartCoroutine(DestroyChipFunction());
    }

    private IEnumerator DestroyChipFunction()
    {
        matching = true;
        yield return new WaitForSeconds(0.1f);
        chip.ParentRemove();
        matching = false;
        chip.Return();
    }
}
