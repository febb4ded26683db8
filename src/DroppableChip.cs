/*
 * A special ingredient (sugar drop) for the drop goal. It has no colour, so it never lines up, and
 * nothing destroys it: it only falls. Once it rests in a slot marked as a drop point it is
 * collected: the session's count for its kind goes down, it scores, and it leaves the board.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Chip))]
public class DroppableChip : ChipDestroyable
{
    [System.NonSerialized]
    public Chip chip;
    public SpriteRenderer spriteRenderer;
    /// <summary>
    /// Index into the session's targetSugarDropsCount.
    /// </summary>
    public int kind;

    private bool _collected;

    private void Awake()
    {
        chip = GetComponent<Chip>();
    }

    public void Init(int dropKind)
    {
        if (chip == null)
        {
            chip = GetComponent<Chip>();
        }
        kind = dropKind;
        _collected = false;
        chip.id = -1;
        chip.chipType = "Droppable";
        chip.destroyable = false;
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        if (spriteRenderer != null && MatchResources.Item != null)
        {
            spriteRenderer.sprite = MatchResources.Item.GetDrppableSprite(kind);
        }
        SpecialSpawnTracker.SpawnSpecial(SpecialSpawnTracker.SpecialType.Droppable);
    }

    private void Update()
    {
        if (_collected || chip.move || chip.parentSlot == null || chip.parentSlot.slot == null || !chip.parentSlot.slot.sugarDrop)
        {
            return;
        }
        StartCoroutine(Collect());
    }

    private IEnumerator Collect()
    {
        _collected = true;
        SessionAssistant.main.matching++;
        int[] counts = SessionAssistant.main.targetSugarDropsCount;
        if (kind >= 0 && kind < counts.Length)
        {
            counts[kind]--;
        }
        MatchScore.ScoreDroppable(chip);
        SpecialSpawnTracker.RemoveSpecial(SpecialSpawnTracker.SpecialType.Droppable);
        AudioController.Instance.PlaySound("InGame_SpecialIngredientDrop");
        Mediators.Tutorial.TutorialMediator.CheckForStep(Mediators.Tutorial.GamePosition.SpecialDropped);

        yield return new WaitForSeconds(0.2f);
        chip.ParentRemove();
        SessionAssistant.main.matching--;
        chip.Return();
    }

    /// <summary>
    /// Blasts pass over a special ingredient.
    /// </summary>
    public override void DestroyFromChip()
    {
        chip.destroying = false;
    }
}
