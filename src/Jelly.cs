/*
 * A jelly (grease) layer under a slot. Each crush takes one layer off; the last one removes the
 * jelly from its slot. Chips matched over jelly score extra (MatchScore.GetExtraScore).
 */
using UnityEngine;

public class Jelly : MonoBehaviour
{
    [System.NonSerialized]
    public Slot slot;
    public int level = 1;

    public void Initialize(Slot owner, int layers)
    {
        slot = owner;
        level = Mathf.Max(layers, 1);
        slot.jelly = this;
        transform.SetParent(owner.transform, false);
        gameObject.name = "Jelly";
    }

    public void JellyCrush()
    {
        if (level <= 0)
        {
            return;
        }

        level--;
        if (level > 0)
        {
            return;
        }

        if (slot != null && slot.jelly == this)
        {
            slot.jelly = null;
        }
        Destroy(gameObject);
    }
}
