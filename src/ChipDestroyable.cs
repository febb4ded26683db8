/*
 * Base for pieces a chip can destroy; by default returning does nothing, specials are not blocked
 * and swaps have no effect.
 */
using UnityEngine;

public abstract class ChipDestroyable : MonoBehaviour
{
    public abstract void DestroyFromChip();
    public virtual void OnChipReturn()
    {
       
    }

    public virtual bool DoesBlockSpecials()
    {
        return false;
    }

    public virtual bool SwapEffect(Slot @from, Slot to)
    {
        return false;
    }
}
