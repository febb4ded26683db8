/*
 * The cross bomb: when set off it sweeps its row and its column outward from its slot, crushing
 * blocks and jellies and destroying chips. Each of the four arms stops at the first chip that
 * blocks specials, which is destroyed without score.
 */
using System.Collections;
using UnityEngine;

public class CrossBomb : BaseBomb
{
    protected override string BombType { get { return "CrossBomb"; } }
    protected override string CreationSound { get { return "CreateCrossBomb"; } }

    private IEnumerator DestroyChipFunction()
    {
        if (birth == SessionAssistant.main.eventCount)
        {
            chip.destroying = false;
            yield break;
        }

        MatchScore.ScoreBomb(chip, Powerup.CrossBomb);
        matching = true;

        if (passiveParticles != null)
        {
            passiveParticles.Stop();
        }
        if (explosiveParticles != null)
        {
            explosiveParticles.Play();
        }
        AudioController.Instance.PlaySound("CrossBombCrush", 1f, true, 0.4f, 0f, 1f, false, false, 0.2f);

        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;
        chip.ParentRemove();

        yield return new WaitForSeconds(0.3f);

        FieldAssistant.main.JellyCrush(sx, sy);
        Sweep(sx, sy, 1, 0);
        Sweep(sx, sy, -1, 0);
        Sweep(sx, sy, 0, 1);
        Sweep(sx, sy, 0, -1);

        AnimationAssistant.main.Explode(transform.position, 5f, 10f);
        ExplosionTracker.Cross++;

        yield return new WaitForSeconds(0.1f);
        matching = false;
        chip.Return();
    }

    /// <summary>
    /// Walks from the cell next to (sx, sy) in the step direction to the edge of the field.
    /// </summary>
    private void Sweep(int sx, int sy, int dx, int dy)
    {
        int width = FieldAssistant.main.field.width;
        int height = FieldAssistant.main.field.height;

        for (int x = sx + dx, y = sy + dy; x >= 0 && y >= 0 && x < width && y < height; x += dx, y += dy)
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

            if (c.Destroyable && c.Destroyable.DoesBlockSpecials())
            {
                c.disintegrate = true;
                c.DestroyChip();
                break;
            }

            MatchScore.ScoreFromBomb(c);
            c.disintegrate = true;
            c.DestroyChip();
        }
    }

    public override void DestroyFromChip()
    {
        StartCoroutine(DestroyChipFunction());
    }
}
