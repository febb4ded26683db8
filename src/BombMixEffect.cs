/*
 * The blast of two bombs swapped together. Both bombs leave the board and, after a short pause:
 * two wild bombs clear the whole board; a wild bomb with another bomb turns every chip of one
 * colour into that kind of bomb and sets them all off; two swirls blast a 5x5 square; a swirl with
 * a line bomb clears three rows and three columns; two line bombs clear the row and the column.
 * The effect holds the session's matching count until it is done and counts the mix in
 * ExplosionTracker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombMixEffect : MonoBehaviour
{
    private BombPair _pair;

    public static BombMixEffect Spawn(BombPair pair)
    {
        return new GameObject(pair.MixName).AddComponent<BombMixEffect>().GivePair(pair);
    }

    public BombMixEffect GivePair(BombPair pair)
    {
        _pair = pair;
        transform.position = pair.slot.transform.position;
        StartCoroutine(Run());
        return this;
    }

    private IEnumerator Run()
    {
        SessionAssistant.main.matching++;
        FieldAssistant field = FieldAssistant.main;
        int cx = _pair.slot.x;
        int cy = _pair.slot.y;
        int w = field.field.width;
        int h = field.field.height;

        _pair.first.ParentRemove();
        _pair.second.ParentRemove();
        _pair.first.destroyable = false;
        _pair.second.destroyable = false;
        MatchScore.ScoreMix(_pair.second, MatchScore.GENERAL_MIX_SCORE);
        AudioController.Instance.PlaySound("ColorBombCrush", 1f, true, 0.1f, 0f, 1f, false, false, 0.2f);

        yield return new WaitForSeconds(0.3f);

        if (_pair.Both("ColorBomb"))
        {
            Area(0, 0, w - 1, h - 1);
            ExplosionTracker.MixColorColor++;
        }
        else if (_pair.Has("ColorBomb"))
        {
            Chip other = _pair.first.chipType == "ColorBomb" ? _pair.second : _pair.first;
            int color = other.id >= 0 ? other.id : field.GetCommonColor();
            List<Chip> made = new List<Chip>();
            foreach (Chip c in field.GetChipsOfColor(color))
            {
                // another blast may have taken it (and the pool handed it on) during the waits
                if (c.destroying || c.parentSlot == null || c.id != color)
                {
                    continue;
                }
                Slot s = c.parentSlot.slot;
                Chip bomb = field.AddPowerup(s.x, s.y, KindOf(other.chipType));
                if (bomb != null)
                {
                    made.Add(bomb);
                }
                yield return new WaitForSeconds(0.03f);
            }
            yield return new WaitForSeconds(0.3f);
            SessionAssistant.main.EventCounter();
            for (int i = 0; i < made.Count; i++)
            {
                if (made[i] != null)
                {
                    made[i].DestroyChip();
                }
                yield return new WaitForSeconds(0.05f);
            }
            if (other.chipType == "SimpleBomb")
            {
                ExplosionTracker.MixSimpleColor++;
            }
            else
            {
                ExplosionTracker.MixLineColor++;
            }
        }
        else if (_pair.Both("SimpleBomb"))
        {
            Area(cx - 2, cy - 2, cx + 2, cy + 2);
            ExplosionTracker.MixSimpleSimple++;
        }
        else if (_pair.Has("SimpleBomb"))
        {
            Area(0, cy - 1, w - 1, cy + 1);
            Area(cx - 1, 0, cx + 1, h - 1);
            ExplosionTracker.MixLineSimple++;
        }
        else
        {
            Area(0, cy, w - 1, cy);
            Area(cx, 0, cx, h - 1);
            ExplosionTracker.MixLineLine++;
            AchievementTriggers.UpdateMixLineLine();
        }

        AnimationAssistant.main.Explode(transform.position, 6f, 15f);
        yield return new WaitForSeconds(0.2f);

        _pair.first.Return();
        _pair.second.Return();
        SessionAssistant.main.matching--;
        Destroy(gameObject);
    }

    private static Powerup KindOf(string chipType)
    {
        switch (chipType)
        {
            case "SimpleBomb":
                return Powerup.SimpleBomb;
            case "CrossBomb":
                return Powerup.CrossBomb;
            case "StrikeBomb":
                return Powerup.StrikeBomb;
            default:
                return Random.value > 0.5f ? Powerup.HorizontalBomb : Powerup.VerticalBomb;
        }
    }

    /// <summary>
    /// Hits every cell of the rectangle from (x1, y1) to (x2, y2) that lies on the board.
    /// </summary>
    private static void Area(int x1, int y1, int x2, int y2)
    {
        FieldAssistant field = FieldAssistant.main;
        for (int x = x1; x <= x2; x++)
        {
            for (int y = y1; y <= y2; y++)
            {
                field.BlockCrush(x, y, false);
                field.JellyCrush(x, y);
                Slot s = field.GetSlot(x, y);
                Chip c = s != null ? s.GetChip() : null;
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
    }
}
