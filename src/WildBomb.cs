/*
 * The wild bomb (pot): it has no colour of its own, so it never lines up. Swapped with a chip it
 * destroys every chip of that chip's colour; set off any other way it takes the most common colour
 * on the board. A lightning effect, when the pool has one, marks each hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WildBomb : BaseBomb
{
    private int _targetColor = -1;

    protected override string BombType { get { return "ColorBomb"; } }
    protected override string CreationSound { get { return "CreateColorBomb"; } }

    public override void Init(int id)
    {
        base.Init(id);
        chip.id = -1;
        _targetColor = -1;
    }

    public override void OnChipReturn()
    {
        base.OnChipReturn();
        _targetColor = -1;
    }

    /// <summary>
    /// The bomb moved from 'from' to 'to', so the chip it was swapped with now stands on 'from'.
    /// </summary>
    public override bool SwapEffect(Slot from, Slot to)
    {
        Chip other = from != null ? from.GetChip() : null;
        if (other == null || other.id < 0)
        {
            return false;
        }
        _targetColor = other.id;
        chip.DestroyChip();
        return true;
    }

    public override void DestroyFromChip()
    {
        StartCoroutine(DestroyChipFunction());
    }

    private IEnumerator DestroyChipFunction()
    {
        if (birth == SessionAssistant.main.eventCount)
        {
            chip.destroying = false;
            yield break;
        }

        MatchScore.ScoreBomb(chip, Powerup.WildBomb);
        matching = true;
        AudioController.Instance.PlaySound("ColorBombCrush", 1f, true, 0.1f, 0f, 1f, false, false, 0.2f);

        int color = _targetColor >= 0 ? _targetColor : FieldAssistant.main.GetCommonColor();
        Vector3 center = transform.position;
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;
        chip.ParentRemove();
        FieldAssistant.main.JellyCrush(sx, sy);

        yield return new WaitForSeconds(0.2f);

        List<Chip> targets = FieldAssistant.main.GetChipsOfColor(color);
        for (int i = 0; i < targets.Count; i++)
        {
            Chip c = targets[i];
            // another blast may have taken it (and the pool handed it on) during the waits
            if (c.destroying || c.parentSlot == null || c.id != color)
            {
                continue;
            }
            Lightning lightning = MatchResources.Effect != null ? MatchResources.Effect.GetLightning() : null;
            if (lightning != null)
            {
                lightning.Strike(center, c.transform.position);
            }
            Slot s = c.parentSlot.slot;
            FieldAssistant.main.BlockCrush(s.x, s.y, true);
            FieldAssistant.main.JellyCrush(s.x, s.y);
            MatchScore.ScoreFromBomb(c);
            c.DestroyChip();
            yield return new WaitForSeconds(0.03f);
        }

        ExplosionTracker.Color++;
        AchievementTriggers.UpdateWildBomb();

        yield return new WaitForSeconds(0.1f);
        matching = false;
        chip.Return();
    }
}
