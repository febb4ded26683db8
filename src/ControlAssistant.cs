/*
 * The player's hand on the board. Slots pass their pointer events here: a press marks the slot,
 * and moving onto a neighbouring slot while pressed asks for a swap of the two chips. Swaps are
 * refused while the component is disabled (a booster is choosing a target), while a tutorial
 * locks the board, while a popup stops input, and while the board is still busy.
 */
using UnityEngine;

public class ControlAssistant : MonoBehaviour
{
    public static ControlAssistant main;
    public static bool LockGameControl;

    private Slot _pressed;
    private Slot _pointer;
    private int _pressCount;

    /// <summary>
    /// Goes up by one on every press, so a booster can wait for the next one.
    /// </summary>
    public int PressCount { get { return _pressCount; } }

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

    public void Press(Slot slot)
    {
        _pressed = slot;
        _pointer = slot;
        _pressCount++;
    }

    public void Enter(Slot slot)
    {
        _pointer = slot;
        if (_pressed == null || _pressed == slot)
        {
            return;
        }

        Slot from = _pressed;
        _pressed = null;
        if (!CanControl() || !FieldAssistant.CanSwap(from, slot))
        {
            return;
        }
        AnimationAssistant.main.SwapTwoItem(from, slot);
    }

    /// <summary>
    /// The release goes to the slot where the press began, so the slot last pointed at is kept.
    /// </summary>
    public void Release(Slot slot)
    {
        _pressed = null;
    }

    private bool CanControl()
    {
        if (!enabled || LockGameControl || MatchMediator.InputStop)
        {
            return false;
        }
        SessionAssistant session = SessionAssistant.main;
        return session != null && AnimationAssistant.main != null && session.CanIWait() && !session.IsGameOver && session.HasLimitLeft;
    }

    /// <summary>
    /// The chip in the slot last pressed or pointed at.
    /// </summary>
    public Chip GetChipFromTouch()
    {
        return _pointer != null ? _pointer.GetChip() : null;
    }

    public Slot GetSlotFromTouch()
    {
        return _pointer;
    }

    /// <summary>
    /// World position of the slot last pressed or pointed at.
    /// </summary>
    public Vector2 GetTouchPosition()
    {
        if (_pointer == null)
        {
            return Vector2.zero;
        }
        Vector3 p = _pointer.transform.position;
        return new Vector2(p.x, p.y);
    }
}
