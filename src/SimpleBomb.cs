/*
 * The swirl bomb: when set off it blasts the 3x3 square around its slot, crushing blocks and
 * jellies and destroying the chips there, then returns its chip to the pool. Like the other bombs,
 * one born in the current event does not go off.
 */
using System.Collections;
using UnityEngine;

public class SimpleBomb : BaseBomb
{
    protected override string BombType { get { return "SimpleBomb"; } }
    protected override string CreationSound { get { return "CreateSimpleBomb"; } }

    private IEnumerator DestroyChipFunction()
    {
        if (birth == SessionAssistant.main.eventCount)
        {
            chip.destroying = false;
            yield break;
        }

        MatchScore.ScoreBomb(chip, Powerup.SimpleBomb);
        matching = true;

        if (passiveParticles != null)
        {
            passiveParticles.Stop();
        }
        if (explosiveParticles != null)
        {
            explosiveParticles.Play();
        }
        AudioController.Instance.PlaySound("SimpleBombCrush", 1f, true, 0.4f, 0f, 1f, false, false, 0.2f);

        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;
        chip.ParentRemove();

        yield return new WaitForSeconds(0.2f);

        for (int x = sx - 1; x <= sx + 1; x++)
        {
            for (int y = sy - 1; y <= sy + 1; y++)
            {
                FieldAssistant.main.BlockCrush(x, y, false);
                FieldAssistant.main.JellyCrush(x, y);

                Slot s = FieldAssistant.main.GetSlot(x, y);
                if (s == null)
                {
                    continue;
                }
                Chip c = s.GetChip();
                if (c == null)
                {
                    continue;
                }
                if (!c.Destroyable || !c.Destroyable.DoesBlockSpecials())
                {
                    MatchScore.ScoreFromBomb(c);
                }
                c.disintegrate = true;
                c.DestroyChip();
            }
        }

        AnimationAssistant.main.Explode(transform.position, 3f, 10f);
        ExplosionTracker.Simple++;

        yield return new WaitForSeconds(0.1f);
        matching = false;
        chip.Return();
    }

    public override void DestroyFromChip()
    {
        StartCoroutine(DestroyChipFunction());
    }
}
