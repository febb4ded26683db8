/*
 * A vertical bomb that clears its column when set off. It scores itself and plays its bump and
 * explosion effects, then after a pause sweeps up and then down from its cell, crushing blocks,
 * jellies and chips. A chip that blocks specials is destroyed but ends the sweep in that
 * direction. After the animation the chip is returned and its own cell's block and jelly are
 * crushed.
 */
using System.Collections;
using UnityEngine;

public class VerticalBomb : BaseBomb {
    [SerializeField] private SpriteRenderer _haloColor;

    protected override string BombType { get { return "LineBomb"; } }
    protected override string CreationSound { get { return "CreateCrossBomb"; } }

    private IEnumerator DestroyChipFunction(){
        // A bomb born in the current event is not set off; destroying is cleared so a later call
        // can try again.
        if (birth == SessionAssistant.main.eventCount) {
            chip.destroying = false;
            yield break;
        }

        MatchScore.ScoreBomb(chip, Powerup.VerticalBomb);

        matching = true;
        if (passiveParticles != null) {
                        passiveParticles.Stop();
                }
        
        GetComponent<Animation>().Play("CrossBump");
        AudioController.Instance.PlaySound("CrossBombCrush", 1f, true, 0.4f, 0f, 1f, false, false, 0.2f);

        if (explosiveParticles != null) {
                        explosiveParticles.Play();
                }
        
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;

        // Coordinates are read before ParentRemove detaches the chip from its slot.
        chip.ParentRemove();

        yield return new WaitForSeconds(0.3f);

        int height = FieldAssistant.main.field.height;

        FieldAssistant.main.JellyCrush(sx, sy);

        // Block and jelly are crushed even where GetSlot returns null. Example: a bomb at y 3 in a
        // column of 8 with a stone at y 5 clears y 4 and the stone and leaves y 6 and 7; the
        // downward pass still runs from y 2 to 0.
        for (int y = sy + 1; y < height; y++) {
            if (y == sy){
                continue;
            }
            
            Slot s = FieldAssistant.main.GetSlot(sx, y);
            FieldAssistant.main.BlockCrush(sx, y, false);
            FieldAssistant.main.JellyCrush(sx, y);
            if (s == null) {
                continue;
            }

            Chip c = s.GetChip();
            if (c == null) {
                continue;
            }

            // A blocker is destroyed without the bomb score given to the chips before it.
            if (c.Destroyable && c.Destroyable.DoesBlockSpecials()) {
                c.disintegrate = true;
                c.DestroyChip();
                break;
            }
 
            MatchScore.ScoreFromBomb(s.GetChip());
            c.disintegrate = true;
            c.DestroyChip();
        }

        for (int y = sy - 1; y >= 0; y--) {
            if (y == sy) {
                continue;
            }

            Slot s = FieldAssistant.main.GetSlot(sx, y);
            FieldAssistant.main.BlockCrush(sx, y, false);
            FieldAssistant.main.JellyCrush(sx, y);
            if (s == null){
                continue;
            }

            Chip c = s.GetChip();
            if (c == null){
                continue;
            }

            if (c.Destroyable && c.Destroyable.DoesBlockSpecials()) {
                c.disintegrate = true;
                c.DestroyChip();
                break;
            }
 
            MatchScore.ScoreFromBomb(s.GetChip());
            c.disintegrate = true;
            c.DestroyChip();
        }
 
        AnimationAssistant.main.Explode(transform.position, 5f, 10f);
        yield return new WaitForSeconds(0.1f);
        matching = false;
        while (GetComponent<Animation>().isPlaying){
            yield return 0;
        }

        chip.Return();
        ExplosionTracker.Vertical++;

        // Runs after Return, so the own cell's jelly is crushed a second time here.
        FieldAssistant.main.BlockCrush(sx, sy, false);
        FieldAssistant.main.JellyCrush(sx, sy);
    }

    public override void Init(int id) {
        base.Init(id);
        if (_haloColor == null) {
            return;
        }

        Color c = MatchResources.Chips.GetColor(id);
        // The halo takes the chip colour at 0.4 alpha.
        _haloColor.color = new Color(c.r, c.g, c.b, 0.4f);
    }

    override public void DestroyFromChip(){
        StartCoroutine(DestroyChipFunction());
    }
}
