/*
 * When triggered, this bomb sweeps its row outward from its own slot, first to the right and then
 * to the left. On each slot it crushes blocks and jellies and destroys the chip there. Each side
 * stops at the first chip that blocks specials. After both sweeps it plays an explosion, waits for
 * its animation to end, returns the chip to the pool and counts the blast.
 */
using System.Collections;
using UnityEngine;

public class HorizontalBomb : BaseBomb
{
    [SerializeField]
    private SpriteRenderer _haloColor;

    protected override string BombType { get { return "LineBomb"; } }
    protected override string CreationSound { get { return "CreateCrossBomb"; } }

    private IEnumerator DestroyChipFunction()
    {
        // This is the same guard as the other bombs: a bomb born in the current event does not go
        // off.
        if (birth == SessionAssistant.main.eventCount)
        {
            chip.destroying = false;
            yield break;
        }

        MatchScore.ScoreBomb(chip, Powerup.HorizontalBomb);
        matching = true;

        if (passiveParticles != null)
        {
            passiveParticles.Stop();
        }
        GetComponent<Animation>().Play("CrossBump");
        AudioController.Instance.PlaySound("CrossBombCrush", 1f, true, 0.4f, 0f, 1f, false, false, 0.2f);

        if (explosiveParticles != null)
        {
            explosiveParticles.Play();
        }

        // The coordinates are read before ParentRemove, because the chip's slot link is gone
        // afterwards.
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;

        chip.ParentRemove();
        yield return new WaitForSeconds(0.3f);

        int width = FieldAssistant.main.field.width;

        FieldAssistant.main.JellyCrush(sx, sy);

        // The rightward sweep runs from sx+1 to the last column. For example, with sx = 2 and
        // width = 8 it covers x = 3 to 7, and the left loop below covers x = 1 and 0. Blocks and
        // jellies are crushed even where there is no slot or chip.
        for (int x = sx + 1; x < width; x++)
        {
            if (x == sx)
            {
                continue;
            }

            Slot s = FieldAssistant.main.GetSlot(x, sy);
            FieldAssistant.main.BlockCrush(x, sy, false);
            FieldAssistant.main.JellyCrush(x, sy);

            if (s == null)
            {
                continue;
            }
            Chip c = s.GetChip();
            if (c == null)
            {
                continue;
            }

            // A chip that blocks specials is destroyed but gets no score, and it ends the sweep on
            // this side.
            if (c.Destroyable && c.Destroyable.DoesBlockSpecials())
            {
                c.disintegrate = true;
                c.DestroyChip();
                break;
            }

            MatchScore.ScoreFromBomb(s.GetChip());
            c.disintegrate = true;
            c.DestroyChip();
        }

        for (int x = sx - 1; x >= 0; x--)
        {
            if (x == sx)
            {
                continue;
            }

            Slot s = FieldAssistant.main.GetSlot(x, sy);
            FieldAssistant.main.BlockCrush(x, sy, false);
            FieldAssistant.main.JellyCrush(x, sy);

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

            MatchScore.ScoreFromBomb(s.GetChip());
            c.disintegrate = true;
            c.DestroyChip();
        }

        AnimationAssistant.main.Explode(transform.position, 5, 10);
        
        yield return new WaitForSeconds(0.1f);
        matching = false;
        while (GetComponent<Animation>().isPlaying)
        {
            yield return 0;
        }

        chip.Return();

        ExplosionTracker.Horizontal++;

        // The bomb's own slot gets its block crushed only after the chip has returned, and its
        // jelly is crushed a second time.
        FieldAssistant.main.BlockCrush(sx, sy, false);
        FieldAssistant.main.JellyCrush(sx, sy);
    }

    /// <summary>
    /// Tints the halo with the chip's colour at 40% alpha; if no halo is assigned, the tint is
    /// skipped.
    /// </summary>
    public override void Init(int id)
    {
        base.Init(id);

        if (_haloColor == null)
        {
            return;
        }
        Color c = MatchResources.Chips.GetColor(id);
        _haloColor.color = new Color(c.r, c.g, c.b, 0.4f);
    }

    public override void DestroyFromChip()
    {
        StartCoroutine(DestroyChipFunction());
    }
}
