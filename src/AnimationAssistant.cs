/*
 * Moves chips on the board. SwapTwoItem trades two neighbouring chips; the swap stands if it makes
 * a line, sets off a swap bomb (a wild bomb or a matchbox), mixes two bombs, or forceSwap is on
 * (the switch booster), and it counts as the player's move. Otherwise the chips go back. It also
 * carries chips through teleports and gives chips near a blast a small push.
 */
using System.Collections;
using UnityEngine;

public class AnimationAssistant : MonoBehaviour
{
    public static AnimationAssistant main;

    /// <summary>
    /// While true a swap stands even when it makes no line.
    /// </summary>
    public bool forceSwap = false;

    private void Awake()
    {
        main = this;
    }

    private void OnDestroy()
    {
        if (main == this)
        {
            main = null;
        }
    }

    /// <summary>
    /// Pieces whose own swap effect sets them off.
    /// </summary>
    public static bool IsSwapSpecial(Chip chip)
    {
        return chip != null && (chip.Destroyable is WildBomb || chip.Destroyable is CoconutBomb);
    }

    public void SwapTwoItem(Slot a, Slot b)
    {
        if (SessionAssistant.main.swapping || !FieldAssistant.CanSwap(a, b))
        {
            return;
        }
        StartCoroutine(Swap(a, b));
    }

    private IEnumerator Swap(Slot a, Slot b)
    {
        SessionAssistant session = SessionAssistant.main;
        session.swapping = true;

        Chip ca = a.GetChip();
        Chip cb = b.GetChip();
        a.slotForChip.SetChip(cb);
        b.slotForChip.SetChip(ca);
        while (ca.move || cb.move)
        {
            yield return null;
        }

        bool mix = ca.Destroyable is BaseBomb && cb.Destroyable is BaseBomb;
        bool special = mix || IsSwapSpecial(ca) || IsSwapSpecial(cb);
        bool line = FieldAssistant.main.HasMatchAt(a) || FieldAssistant.main.HasMatchAt(b);

        if (!special && !line && !forceSwap)
        {
            a.slotForChip.SetChip(ca);
            b.slotForChip.SetChip(cb);
            while (ca.move || cb.move)
            {
                yield return null;
            }
            session.swapping = false;
            yield break;
        }

        session.OnMove(a, b);

        if (mix)
        {
            Mix(ca, cb, b);
        }
        else
        {
            // ca went from a to b, cb from b to a.
            ca.Destroyable.SwapEffect(a, b);
            cb.Destroyable.SwapEffect(b, a);
        }
        session.swapping = false;
    }

    /// <summary>
    /// Two bombs swapped together. A matchbox or a firework takes the other bomb's kind into its
    /// own blast; any other pair goes off as one combined effect.
    /// </summary>
    private void Mix(Chip moved, Chip stayed, Slot at)
    {
        CoconutBomb coconut = moved.Destroyable as CoconutBomb ?? stayed.Destroyable as CoconutBomb;
        StrikeBomb strike = moved.Destroyable as StrikeBomb ?? stayed.Destroyable as StrikeBomb;
        Chip host = coconut != null ? coconut.GetComponent<Chip>() : (strike != null ? strike.GetComponent<Chip>() : null);

        if (host == null)
        {
            BombMixEffect.Spawn(new BombPair(moved, stayed, at));
            return;
        }

        Chip other = host == moved ? stayed : moved;
        if (coconut != null)
        {
            if (other.Destroyable is CoconutBomb)
            {
                coconut.InjectDualCoconut();
            }
            else
            {
                coconut.InjectMix(other.chipType);
            }
        }
        else
        {
            strike.InjectMix(other.chipType);
        }

        MatchScore.ScoreMix(host);
        other.ParentRemove();
        other.Return();
        host.DestroyChip();
    }

    /// <summary>
    /// Pushes chips within the radius away from the centre; their slots pull them back in.
    /// </summary>
    public void Explode(Vector3 center, float radius, float force)
    {
        if (FieldAssistant.main == null)
        {
            return;
        }
        foreach (Chip c in FieldAssistant.main.GetAllChips())
        {
            if (c.ignoreParentTicker || c.destroying)
            {
                continue;
            }
            Vector3 d = c.transform.position - center;
            float distance = d.magnitude;
            if (distance <= 0f || distance > radius)
            {
                continue;
            }
            c.transform.position += d.normalized * (force * 0.01f * (1f - distance / radius));
            c.move = true;
        }
    }

    /// <summary>
    /// Carries a chip from a teleport's entry slot to its target slot at once, with the entry and
    /// exit effects.
    /// </summary>
    public void TeleportChipExplicit(Chip chip, Slot target, SlotTeleport teleport)
    {
        teleport.PlayEnter();
        target.slotForChip.SetChip(chip);
        chip.transform.position = target.transform.position + new Vector3(0f, 0.5f, 0f);
        chip.move = true;
        teleport.PlayExit();
    }
}
