/*
 * Runs one level once the field is built: the score, the moves or time left, the goal counters,
 * and the board settling after every move. Each frame, once nothing is moving or being destroyed,
 * it drops chips into empty slots, then destroys the lines it finds (scored through MatchScore; a
 * line of four makes a line bomb, an L or T a swirl bomb, five in a row a wild bomb). When the
 * board is quiet it checks the goal: a met goal wins the level (a score goal only when the moves
 * or time run out), moves or time running out otherwise report the loss, and a board with no move
 * left is shuffled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LANTAVAN.Server;
using UnityEngine;

public class SessionAssistant : MonoBehaviour
{
    public static SessionAssistant main;

    public int score;
    public float timeLeft;
    public int eventCount;
    public int swapEvent;
    /// <summary>
    /// How many chips and bombs are busy being destroyed; the board waits while it is above zero.
    /// </summary>
    public int matching;
    public int WeedSkip;
    public bool reachedTheTarget;
    public bool swapping;

    public int[] colorMask = new int[0];
    public int[] countOfEachTargetCount = new int[6];
    public int[] targetSugarDropsCount = new int[6];

    private FieldTarget _target;
    private Limitation _limitation;
    private bool _running;
    private bool _stable;
    private bool _shuffling;
    private bool _won;
    private bool _lossReported;
    private bool _firstMove;
    private bool _burningBombs;
    private Slot _lastSwapA;
    private Slot _lastSwapB;

    public int MovesRemaining
    {
        get { return MatchTurns.MovesRemaining; }
        set { MatchTurns.MovesRemaining = value; }
    }

    public bool IsGameOver { get { return _won || _lossReported; } }
    public bool FirstMove { get { return _firstMove; } }
    /// <summary>
    /// True while the bombs left on the board go off after a win.
    /// </summary>
    public bool BurningBombs { get { return _burningBombs; } }

    /// <summary>
    /// Moves (or time) remain, so the player may still swap.
    /// </summary>
    public bool HasLimitLeft
    {
        get { return _limitation == Limitation.Moves ? MovesRemaining > 0 : timeLeft > 0f; }
    }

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

    #region Session
    public void StartSession(FieldTarget target, Limitation limitation)
    {
        LevelProfile profile = MatchMediator.CurrentProfile;
        _target = target;
        _limitation = limitation;
        score = 0;
        eventCount = 0;
        swapEvent = 0;
        matching = 0;
        WeedSkip = 0;
        reachedTheTarget = false;
        swapping = false;
        _won = false;
        _lossReported = false;
        _firstMove = false;
        _burningBombs = false;
        BurnerChip.lossReported = false;

        MovesRemaining = profile.moveCount;
        timeLeft = profile.duraction;
        countOfEachTargetCount = (int[])profile.countOfEachTargetCount.Clone();
        targetSugarDropsCount = (int[])profile.droppableAmount.Clone();
        SugarTargetBar.ToggleRefresh(targetSugarDropsCount);
        SugarTargetBar.UpdateIcons(profile.droppableMask);

        ApplyStartBoosters();
        // Moves claimed from an inbox message wait for the next level.
        if (MatchMediator.MoreMovesFromMSG)
        {
            MatchMediator.MoreMovesFromMSG = false;
            AddExtra();
        }
        EventCounter();

        _running = true;
    }

    /// <summary>
    /// Start-level boosters chosen before the level: each places its bombs and uses up one from
    /// the stock.
    /// </summary>
    private void ApplyStartBoosters()
    {
        if (PassiveFirework.Active && TakeBooster(BoosterType.Firework))
        {
            FieldAssistant.main.AddPowerup(Powerup.StrikeBomb);
        }
        if (PassiveMatchbox.Active && TakeBooster(BoosterType.Matchbox))
        {
            FieldAssistant.main.AddPowerup(Powerup.CoconutBomb);
        }
        if (PassiveWild.Active && TakeBooster(BoosterType.Pot))
        {
            FieldAssistant.main.AddPowerup(Powerup.WildBomb);
        }
        if (PassiveBombs.Active && TakeBooster(BoosterType.Multi))
        {
            FieldAssistant.main.AddPowerup(Powerup.HorizontalBomb);
            FieldAssistant.main.AddPowerup(Powerup.VerticalBomb);
            FieldAssistant.main.AddPowerup(Powerup.SimpleBomb);
        }
    }

    private static bool TakeBooster(BoosterType type)
    {
        if (GameStateAssistant.GetBoosterCount(type) <= 0)
        {
            return false;
        }
        GameStateAssistant.UpdateVirtualGoods(type, -1);
        return true;
    }

    /// <summary>
    /// One step of the board each frame: the time runs down, then, once nothing moves or is being
    /// destroyed, chips drop, lines go, and on a quiet board the goal and the limit are checked.
    /// </summary>
    private void Update()
    {
        if (!_running)
        {
            return;
        }
        if (!_won && !_lossReported && _firstMove && _limitation == Limitation.Time && !MatchMediator.InputStop)
        {
            timeLeft = Mathf.Max(0f, timeLeft - Time.deltaTime);
        }

        FieldAssistant field = FieldAssistant.main;
        _stable = false;
        if (field == null || matching > 0 || swapping || _shuffling || field.AnyChipMoving())
        {
            return;
        }
        if (field.Gravity())
        {
            return;
        }
        List<FieldAssistant.Match> matches = field.FindMatches();
        if (matches.Count > 0)
        {
            DestroyMatches(matches);
            return;
        }
        _lastSwapA = null;
        _lastSwapB = null;
        _stable = true;

        if (_won)
        {
            return;
        }

        reachedTheTarget = IsTargetReached();
        bool scoreGoal = _target == FieldTarget.Score || _target == FieldTarget.TutorialScore;
        if (reachedTheTarget && !scoreGoal)
        {
            StartCoroutine(Win());
            return;
        }

        if (!HasLimitLeft)
        {
            if (scoreGoal && reachedTheTarget)
            {
                StartCoroutine(Win());
            }
            else if (!_lossReported)
            {
                _lossReported = true;
                if (_limitation == Limitation.Moves)
                {
                    MatchMediator.OutOfMoves();
                }
                else
                {
                    MatchMediator.OutOfTime();
                }
            }
            return;
        }

        if (!field.HasMove())
        {
            StartCoroutine(Shuffle(false));
        }
    }

    private bool IsTargetReached()
    {
        LevelProfile profile = MatchMediator.CurrentProfile;
        switch (_target)
        {
            case FieldTarget.Jelly:
                return FieldAssistant.main.GetJellyCount() == 0;
            case FieldTarget.Block:
                return FieldAssistant.main.GetPlateCount() == 0;
            case FieldTarget.Color:
                return AllDone(countOfEachTargetCount);
            case FieldTarget.SugarDrop:
                return AllDone(targetSugarDropsCount);
            case FieldTarget.BombFire:
                return ExplosionTracker.CompareAgainst(ref profile.bombCount);
            default:
                return score >= profile.firstStarScore;
        }
    }

    private static bool AllDone(int[] counts)
    {
        for (int i = 0; i < counts.Length; i++)
        {
            if (counts[i] > 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The bombs left on the board go off (Update keeps the board settling meanwhile), each
    /// remaining move scores a bonus, and the win is reported.
    /// </summary>
    private IEnumerator Win()
    {
        _won = true;
        _burningBombs = true;
        if (MatchPools.Instance != null)
        {
            ComboBubble.PlayFinal();
        }

        EventCounter();
        foreach (Chip c in FieldAssistant.main.GetAllChips())
        {
            if (c.Destroyable is BaseBomb)
            {
                c.DestroyChip();
            }
        }
        yield return null;
        yield return StartCoroutine(Utils.WaitFor(CanIWait, 0.1f));

        if (_limitation == Limitation.Moves)
        {
            while (MovesRemaining > 0)
            {
                MovesRemaining--;
                score += MatchScore.MOVES_REMAINING_SCORE;
                yield return new WaitForSeconds(0.1f);
            }
        }
        _burningBombs = false;

        AchievementTriggers.UpdateScore(score);
        MatchMediator.WinLevel(score);
    }
    #endregion

    #region Matches
    /// <summary>
    /// Destroys each match: scores it, crushes the jelly under its chips and the blocks and stones
    /// next to them, and leaves a bomb where a long line or a corner was made (at the swapped chip
    /// if the player made it).
    /// </summary>
    private void DestroyMatches(List<FieldAssistant.Match> matches)
    {
        EventCounter();
        FieldAssistant field = FieldAssistant.main;
        for (int m = 0; m < matches.Count; m++)
        {
            List<Chip> chips = matches[m].chips;
            MatchMediator.Matched();
            MatchScore.ScoreBasicMatch(chips.ToArray());

            Slot bombSlot = chips[chips.Count / 2].parentSlot.slot;
            HashSet<Slot> near = new HashSet<Slot>();
            for (int i = 0; i < chips.Count; i++)
            {
                Slot s = chips[i].parentSlot.slot;
                if (s == _lastSwapA || s == _lastSwapB)
                {
                    bombSlot = s;
                }
                field.JellyCrush(s.x, s.y);
                near.Add(s[Side.Top]);
                near.Add(s[Side.Bottom]);
                near.Add(s[Side.Left]);
                near.Add(s[Side.Right]);
            }
            foreach (Slot s in near)
            {
                if (s == null)
                {
                    continue;
                }
                if (s.GetBlock() != null)
                {
                    s.GetBlock().BlockCrush();
                }
                Chip c = s.GetChip();
                if (c != null && c.Destroyable != null && c.Destroyable.DoesBlockSpecials())
                {
                    c.DestroyChip();
                }
            }

            for (int i = 0; i < chips.Count; i++)
            {
                chips[i].DestroyChip();
            }

            Powerup bomb;
            if (BombFor(matches[m], out bomb))
            {
                field.AddPowerup(bombSlot.x, bombSlot.y, bomb);
            }
        }
    }

    /// <summary>
    /// Five in a row gives a wild bomb, lines across each other a swirl bomb, four in a row a line
    /// bomb across the line.
    /// </summary>
    private static bool BombFor(FieldAssistant.Match match, out Powerup bomb)
    {
        bomb = Powerup.SimpleBomb;
        if (match.horizontal >= 5 || match.vertical >= 5)
        {
            bomb = Powerup.WildBomb;
            return true;
        }
        if (match.horizontal >= 3 && match.vertical >= 3)
        {
            bomb = Powerup.SimpleBomb;
            return true;
        }
        if (match.horizontal == 4)
        {
            bomb = Powerup.VerticalBomb;
            return true;
        }
        if (match.vertical == 4)
        {
            bomb = Powerup.HorizontalBomb;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts a destroyed plain chip toward the colour goal.
    /// </summary>
    public void ChipDestroyed(Chip chip)
    {
        if (!(chip.Destroyable is SimpleChip))
        {
            return;
        }
        if (chip.id >= 0 && chip.id < countOfEachTargetCount.Length)
        {
            countOfEachTargetCount[chip.id]--;
        }
    }
    #endregion

    #region Moves
    /// <summary>
    /// A swap that stands: one move is used and the swap counted.
    /// </summary>
    public void OnMove(Slot a, Slot b)
    {
        _firstMove = true;
        _lastSwapA = a;
        _lastSwapB = b;
        swapEvent++;
        if (_limitation == Limitation.Moves)
        {
            MovesRemaining--;
        }
        else
        {
            MovesRemaining = MovesRemaining;
        }
        EventCounter();
    }

    public void EventCounter()
    {
        eventCount++;
    }

    public bool CanIWait()
    {
        return _stable && matching == 0 && !swapping && !_shuffling;
    }

    public bool CanIMatch()
    {
        return matching == 0 && !swapping;
    }

    public bool CanIGravity()
    {
        return matching == 0 && !swapping && !_shuffling;
    }

    /// <summary>
    /// The moves booster: five more moves, or fifteen more seconds on a timed level.
    /// </summary>
    public void AddExtra()
    {
        if (_limitation == Limitation.Moves)
        {
            AddExtraMoves(5);
        }
        else
        {
            AddExtraTime(15, false);
        }
    }

    public void AddExtraMoves(int amount)
    {
        MovesRemaining += amount;
        _lossReported = false;
    }

    public void AddExtraTime(int amount, bool fromChip)
    {
        timeLeft += amount;
        if (!fromChip)
        {
            _lossReported = false;
        }
    }

    public void AddBurners(int amount)
    {
        foreach (BurnerChip burner in GetBurners())
        {
            burner.AddMore(amount);
        }
        _lossReported = false;
    }

    /// <summary>
    /// The lowest countdown of the burners on the board; int.MaxValue when there are none.
    /// </summary>
    public int ReturnLowestBurner()
    {
        int lowest = int.MaxValue;
        foreach (BurnerChip burner in GetBurners())
        {
            lowest = Mathf.Min(lowest, burner.GetCurrentCount());
        }
        return lowest;
    }

    public void ExplodeBurnersThen(Action then)
    {
        StartCoroutine(ExplodeBurners(then));
    }

    private IEnumerator ExplodeBurners(Action then)
    {
        foreach (BurnerChip burner in GetBurners())
        {
            burner.ExplodeIfEmpty();
        }
        yield return new WaitForSeconds(1f);
        if (then != null)
        {
            then();
        }
    }

    private List<BurnerChip> GetBurners()
    {
        List<BurnerChip> burners = new List<BurnerChip>();
        if (FieldAssistant.main == null)
        {
            return burners;
        }
        foreach (Chip c in FieldAssistant.main.GetAllChips())
        {
            BurnerChip burner = c.Destroyable as BurnerChip;
            if (burner != null)
            {
                burners.Add(burner);
            }
        }
        return burners;
    }

    /// <summary>
    /// Deals the plain chips' colours out again once the board is quiet; without force only when
    /// no move is left.
    /// </summary>
    public IEnumerator Shuffle(bool force)
    {
        _shuffling = true;
        while (matching > 0 || swapping || FieldAssistant.main.AnyChipMoving())
        {
            yield return null;
        }
        if (force || !FieldAssistant.main.HasMove())
        {
            Debug.Log("Shuffle");
            FieldAssistant.main.ShuffleChips();
            yield return new WaitForSeconds(0.5f);
        }
        _shuffling = false;
    }
    #endregion
}
