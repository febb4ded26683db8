/*
 * When triggered, this bomb picks a direction and lays a line of spawned powerups outward from its
 * slot, then detonates them one after another. The direction comes from the swap recorded by
 * SwapEffect, or is chosen at random. InjectDualCoconut and InjectMix set flags that change the
 * line's length, the powerup type and whether the line is mirrored backward. These flags must be
 * set before DestroyFromChip starts the coroutine, and OnChipReturn clears them for the next use.
 * While the coroutine waits for the session, it sets matching to false, and sets it back to true
 * once it acts.
 */
using System.Collections;
using UnityEngine;

public class CoconutBomb : BaseBomb
{
    private const string _BOX_ANIM_HIDE = "Hide";
    private const string _BOX_ANIM_LARGE = "Large";

    // Delay before the burn starts.
    private const float _PRE_BURN_WAIT = 0.65f;

    /// <summary>
    /// None means no swap axis was found; DestroyChipFunction then replaces it with a random
    /// direction, so the later switches never see None.
    /// </summary>
    private enum MatchDirection
    {
        None,
        Right,
        Left,
        Up,
        Down
    }

    // Informational Vars for how the Slots are moving
    private Slot _fromSlot;
    private Slot _toSlot;
    /// <summary>
    /// Set by InjectDualCoconut; when true it wins over any mix, so _mixType is then ignored.
    /// </summary>
    private bool _isDual;
    private bool _isMix;
    /// <summary>
    /// Compared against the literal bomb-type strings in DestroyChipFunction; an unrecognised value
    /// leaves the default line.
    /// </summary>
    private string _mixType;
    private Chip _waitChip;

    [SerializeField]
    private SpriteRenderer _boxSprite;
    [SerializeField]
    private Animator _boxAnimator;

    protected override string BombType { get { return "CoconutBomb"; } }
    protected override string CreationSound { get { return "InGame_BombCreation_Matchbox"; } }

    /// <summary>
    /// Resets every swap, mix and lock flag, and moves the box sprite back from the foreground
    /// layer used while exploding, so a reused instance does not carry the previous blast's state.
    /// </summary>
    public override void OnChipReturn()
    {
        base.OnChipReturn();
        _fromSlot = null;
        _toSlot = null;
        _isDual = false;
        _isMix = false;
        _mixType = string.Empty;
        chip.destroyable = true;
        chip.can_move = true;
        chip.move = false;
        chip.destroying = false;
        _waitChip = null;
        _boxSprite.color = Color.white;
        _boxSprite.transform.localScale = Vector3.one;
        _boxSprite.sortingLayerName = "Chips";
        _boxSprite.sortingOrder = 2;
    }
    /// <summary>
    /// Stores the swap's slots so the burn direction follows the swap, then triggers the bomb at
    /// once.
    /// </summary>
    public override bool SwapEffect(Slot from, Slot to)
    {
        _fromSlot = from;
        _toSlot = to;
        DestroyFromChip();
        return true;
    }
    public void InjectDualCoconut()
    {
        _isDual = true;
    }
    public void InjectMix(string mixType)
    {
        _isMix = true;
        _mixType = mixType;
    }
    public void WaitFor(Chip waitChip)
    {
        _waitChip = waitChip;
    }

    public override void DestroyFromChip()
    {
        StartCoroutine(DestroyChipFunction());
    }
    private IEnumerator DestroyChipFunction()
    {
        // A bomb whose birth equals the current event count does not go off; it only clears its
        // destroying flag and stops.
        if (birth == SessionAssistant.main.eventCount)
        {
            chip.destroying = false;
            yield break;
        }

        // Locks the chip in place and marks it non-destroyable so other blasts cannot consume it
        // mid-sequence.
        chip.ignoreParentTicker = true;
        chip.can_move = false;
        chip.destroying = true;
        chip.destroyable = false;
        MatchScore.ScoreBomb(chip, Powerup.CoconutBomb);
        matching = true;

        Animation anim = GetComponent<Animation>();
        // Raises the box sprite above the other chips for the blast; OnChipReturn lowers it again.
        _boxSprite.sortingLayerName = "Foreground";
        _boxSprite.sortingOrder = 16;

        MatchDirection direction = MatchDirection.None;
        // Number of slots along the line, counting the bomb's own slot.
        int distance = 3;
        bool overridePowerup = false;
        Powerup overridePowerupType = Powerup.VerticalBomb;
        bool replayReverse = false;

        // If we have been boosted (twice)...
        if (_isDual)
        {
            // The dual case always fires both axes with 12 slots, so direction and the mix type do
            // not matter here.
            distance = 12;
        }
        // Else if we're mixed with a Special Bomb...
        else if (_isMix && !string.IsNullOrEmpty(_mixType))
        {
            // SimpleBomb keeps the one-way line of 3 slots but spawns SimpleBombs; LineBomb and
            // CrossBomb mirror the line; ColorBomb mirrors it and stretches it to 12 slots.
            switch (_mixType)
            {
                case "SimpleBomb":
                    overridePowerup = true;
                    overridePowerupType = Powerup.SimpleBomb;
                    break;
                case "LineBomb":
                case "CrossBomb":
                    replayReverse = true;
                    break;
                case "ColorBomb":
                    replayReverse = true;
                    distance = 12;
                    break;
            }
        }

        // Determines the burn direction from the swap
        if (_fromSlot != null && _toSlot != null)
        {
            // The x axis is checked first, so a change in x always decides; for example, a swap
            // from (2,5) to (3,5) gives Right. If both slots are equal, the direction stays None.
            if (_fromSlot.x < _toSlot.x)
            {
                direction = MatchDirection.Right;
            }
            else if (_fromSlot.x > _toSlot.x)
            {
                direction = MatchDirection.Left;
            }
            else if (_fromSlot.y < _toSlot.y)
            {
                direction = MatchDirection.Up;
            }
            else if (_fromSlot.y > _toSlot.y)
            {
                direction = MatchDirection.Down;
            }
        }

        if (direction == MatchDirection.None)
        {
            // Each of the four directions has a 25% chance.
            float rand = Random.value;
            if (rand < 0.25f)
            {
                direction = MatchDirection.Right;
            }
            else if (rand < 0.5f)
            {
                direction = MatchDirection.Left;
            }
            else if (rand < 0.75f)
            {
                direction = MatchDirection.Up;
            }
            else
            {
                direction = MatchDirection.Down;
            }
        }

        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;

        int addX = 0;
        int addY = 0;
        Powerup type = Powerup.VerticalBomb;

        // Movement along x spawns VerticalBomb and movement along y spawns HorizontalBomb; a
        // SimpleBomb mix replaces this type below.
        switch (direction)
        {
            case MatchDirection.Right:
                addX = +1;
                addY = 0;
                type = Powerup.VerticalBomb;
                break;
            case MatchDirection.Left:
                addX = -1;
                addY = 0;
                type = Powerup.VerticalBomb;
                break;
            case MatchDirection.Up:
                addX = 0;
                addY = +1;
                type = Powerup.HorizontalBomb;
                break;
            case MatchDirection.Down:
                addX = 0;
                addY = -1;
                type = Powerup.HorizontalBomb;
                break;
            default:
                addX = +1;
                addY = 0;
                type = Powerup.VerticalBomb;
                break;
        }

        if (overridePowerup)
        {
            type = overridePowerupType;
        }

        // Crushes the block and jelly under the bomb and detaches the chip from its slot, so the
        // slot is free before powerups are placed there.
        FieldAssistant.main.BlockCrush(sx, sy, true);
        FieldAssistant.main.JellyCrush(sx, sy);
        chip.ParentRemove();

        _boxAnimator.SetBool(_BOX_ANIM_LARGE, true);
        // Releases matching for one frame and then waits until the session allows waiting, so
        // other activity can settle before the blast goes on.
        matching = false;
        yield return null;
        while (!SessionAssistant.main.CanIWait())
        {
            yield return null;
        }
        matching = true;
        yield return new WaitForSeconds(0.5f);
        AudioController.Instance.PlaySound("ColorBombCrush", 1f, true, 0.1f, 0f, 1f, false, false, 0.2f);

        if (_isDual)
        {
            matching = false;
            yield return null;
            while (!SessionAssistant.main.CanIWait())
            {
                yield return null;
            }
            matching = true;
            anim.Play("MatchboxRightLeft");
            yield return new WaitForSeconds(_PRE_BURN_WAIT);
            // First pass: 12 slots along x, mirrored, so the whole row is covered in both
            // directions. The second pass below repeats this along y.
            yield return CreateAndExplode(12, sx, +1, sy, 0, Powerup.VerticalBomb, true, true);

            matching = false;
            yield return null;
            while (!SessionAssistant.main.CanIWait())
            {
                yield return null;
            }
            matching = true;
            anim.Play("MatchboxUpDown");
            _boxAnimator.SetBool(_BOX_ANIM_HIDE, true);
            yield return new WaitForSeconds(_PRE_BURN_WAIT);
            yield return CreateAndExplode(12, sx, 0, sy, +1, Powerup.HorizontalBomb, true, true);
        }
        else if (replayReverse)
        {
            // Absolute values make the step always positive, because the mirror already covers the
            // other side; for example, Left (-1,0) becomes (1,0) and the reverse array fills the
            // slots to the left.
            int mx = Mathf.Abs(addX);
            int my = Mathf.Abs(addY);
            bool hori = mx > 0;

            matching = false;
            yield return null;
            // Unlike the other branches, this one waits on CanIMatch rather than CanIWait.
            while (!SessionAssistant.main.CanIMatch())
            {
                yield return null;
            }
            matching = true;
            anim.Play(hori ? "MatchboxRightLeft" : "MatchboxUpDown");
            _boxAnimator.SetBool(_BOX_ANIM_HIDE, true);
            yield return new WaitForSeconds(_PRE_BURN_WAIT);
            yield return CreateAndExplode(distance, sx, mx, sy, my, type, true, true);
        }
        else
        {
            switch (direction)
            {
                case MatchDirection.Right:
                    anim.Play("MatchboxRight");
                    break;
                case MatchDirection.Left:
                    anim.Play("MatchboxLeft");
                    break;
                case MatchDirection.Up:
                    anim.Play("MatchboxUp");
                    break;
                case MatchDirection.Down:
                    anim.Play("MatchboxDown");
                    break;
                default:
                    anim.Play("MatchboxRight");
                    break;
            }
            _boxAnimator.SetBool(_BOX_ANIM_HIDE, true);
            yield return new WaitForSeconds(_PRE_BURN_WAIT);
            // Plain case: a one-way line with no mirror.
            yield return CreateAndExplode(distance, sx, addX, sy, addY, type, false, true);
        }

        matching = false;
        // The chip goes back to the pool only after the box animation finishes.
        while (anim.isPlaying)
        {
            yield return 0;
        }

        chip.ignoreParentTicker = false;
        chip.Return();
    }

    /// <summary>
    /// Works in two phases. First it places a powerup on each slot of the line, with 0.08 s between
    /// steps. After 0.4 s it destroys them in placement order, with 0.04 s after each forward and
    /// each reverse entry.
    /// </summary>
    private IEnumerator CreateAndExplode(int distance, int sx, int addX, int sy, int addY, Powerup type, bool replicateReverse = false, bool removeParent = true)
    {
        Chip[] targetChips = new Chip[distance];
        Chip[] reverseChips = null;
        if (replicateReverse)
        {
            reverseChips = new Chip[distance];
        }

        if (removeParent)
        {
            FieldAssistant.main.BlockCrush(sx, sy, true);
            FieldAssistant.main.JellyCrush(sx, sy);
            chip.ParentRemove();
        }

        // The loop starts at 0 only when the origin is cleared here, so in that case the origin
        // slot itself also receives a powerup.
        for (int i = removeParent ? 0 : 1; i < distance; i++)
        {
            bool wait = false;
            // For example, with sx = 4, addX = 1 and distance = 3, the line covers x = 4, 5 and 6,
            // and the mirror covers x = 4, 3 and 2.
            int useX = sx + addX * i;
            int useY = sy + addY * i;
            // Coordinates with no slot give null; that array entry stays null and is skipped when
            // the line detonates.
            Slot s = FieldAssistant.main.GetSlot(useX, useY);
            
            if (s != null)
            {
                targetChips[i] = FieldAssistant.main.AddPowerup(useX, useY, type);
                wait = true;
            }

            if (reverseChips != null)
            {
                int rx = sx - addX * i;
                int ry = sy - addY * i;

                Slot rs = FieldAssistant.main.GetSlot(rx, ry);
                if (rs != null)
                {
                    reverseChips[i] = FieldAssistant.main.AddPowerup(rx, ry, type);
                    wait = true;
                }
            }

            // The loop pauses only when something was placed, so a line running off the board does
            // not add empty delays.
            if (wait)
            {
                yield return new WaitForSeconds(0.08f);
            }
        }
        
        yield return new WaitForSeconds(0.4f);
        // Called once per line, after every powerup is placed and before any is destroyed.
        SessionAssistant.main.EventCounter();

        // Both arrays have distance entries; null entries are skipped but still take their 0.04 s
        // waits.
        for (int i = 0; i < targetChips.Length; i++)
        {
            if (targetChips[i] != null)
            {
                targetChips[i].DestroyChip();
            }
            yield return new WaitForSeconds(0.04f);
            if (reverseChips != null && reverseChips[i] != null)
            {
                reverseChips[i].DestroyChip();
            }
            yield return new WaitForSeconds(0.04f);
        }
    }
}
