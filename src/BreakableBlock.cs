/*
 * A blocker (plate) that fills a slot, so no chip can stand or fall there. Each crush takes one
 * level off and scores as an obstacle; at zero the block leaves its slot and is destroyed.
 */
using UnityEngine;

public class BreakableBlock : MonoBehaviour
{
    [System.NonSerialized]
    public Slot slot;
    public int level = 1;

    public virtual void Initialize(Slot owner, int levels)
    {
        slot = owner;
        level = Mathf.Max(levels, 1);
        slot.block = this;
        transform.SetParent(owner.transform, false);
        gameObject.name = "Block" + level;
    }

    public virtual void BlockCrush()
    {
        if (level <= 0)
        {
            return;
        }

        level--;
        MatchScore.ScoreObstacle(transform.position);
        gameObject.name = "Block" + level;
        if (level > 0)
        {
            return;
        }

        if (slot != null && slot.block == this)
        {
            slot.block = null;
        }
        Destroy(gameObject);
    }
}
