/*
 * Builds the board from the current level profile and answers questions about it. Slot (x, y) has
 * y growing upward, so it reads the profile cell (x, height - 1 - y): the profile's row 0, where
 * the generators are by default, is the top row. Slots are children of this object, named
 * "Slot_x_y"; each chip is a child of its slot, named after its colour and kind. Besides building,
 * this class drops chips into empty slots (Gravity), finds lines of three or more (FindMatches),
 * looks for a possible move (HasMove), shuffles, places powerups and crushes jellies and blocks.
 * Generators also bring in stones, burners and special ingredients as the level's spawn rules say.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FieldAssistant : MonoBehaviour
{
    /// <summary>
    /// Countdown for a burner chip that the spawn rule adds during play.
    /// </summary>
    private const int _SPAWNED_BURNER_COUNT = 10;

    public static FieldAssistant main;

    public LevelProfile field;

    private Slot[,] _slots;
    private int[] _colors = new int[0];
    private readonly Dictionary<Slot, Slot> _teleportSources = new Dictionary<Slot, Slot>();

    /// <summary>
    /// A group of touching lines of one colour, with the longest horizontal and vertical line.
    /// </summary>
    public class Match
    {
        public List<Chip> chips = new List<Chip>();
        public int horizontal;
        public int vertical;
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

    #region Building
    public void CreateField()
    {
        field = MatchMediator.CurrentProfile;
        int w = field.width;
        int h = field.height;

        SpecialSpawnTracker.Reset();
        ExplosionTracker.Reset();
        if (MatchPools.Instance != null)
        {
            MatchPools.Instance.PreloadChipPools(w, h);
        }

        _colors = ColorSet(field);
        if (SessionAssistant.main != null)
        {
            SessionAssistant.main.colorMask = _colors;
        }

        _slots = new Slot[w, h];
        _teleportSources.Clear();
        for (int x = 0; x < w; x++)
        {
            for (int y = 0; y < h; y++)
            {
                if (!field.GetSlot(x, Row(y)))
                {
                    continue;
                }
                GameObject o = new GameObject("Slot_" + x + "_" + y);
                o.transform.SetParent(transform, false);
                o.transform.localPosition = new Vector3(x - (w - 1) * 0.5f, y - (h - 1) * 0.5f, 0f);
                Slot s = o.AddComponent<Slot>();
                s.x = x;
                s.y = y;
                s.generator = field.GetGenerator(x, Row(y));
                s.sugarDrop = field.GetSugarDrop(x, Row(y));
                s.slotForChip = o.AddComponent<SlotForChip>();
                s.slotForChip.slot = s;
                _slots[x, y] = s;
            }
        }

        foreach (Slot s in _slots)
        {
            if (s == null)
            {
                continue;
            }
            int px = s.x;
            int py = Row(s.y);

            int teleport = field.GetTeleport(px, py);
            int2 targetPos = SlotTeleport.ConvertIDtoPosition(teleport);
            if (teleport > 0 && GetSlot(targetPos.x, targetPos.y) != null)
            {
                SlotTeleport t = s.gameObject.AddComponent<SlotTeleport>();
                t.slot = s;
                t.targetID = teleport;
                t.shouldArt = field.GetTeleportArt(px, py) && MatchResources.Effect != null;
                _teleportSources[t.Target] = s;
            }

            // A vertical wall stands on the right side of its cell, a horizontal one under it.
            if (field.GetWallV(px, py) && GetSlot(s.x + 1, s.y) != null)
            {
                s.SetWall(Side.Right);
                GetSlot(s.x + 1, s.y).SetWall(Side.Left);
            }
            if (field.GetWallH(px, py) && GetSlot(s.x, s.y - 1) != null)
            {
                s.SetWall(Side.Bottom);
                GetSlot(s.x, s.y - 1).SetWall(Side.Top);
            }

            if (field.GetJelly(px, py) > 0)
            {
                GameObject j = MatchResources.Obstacle != null ? MatchResources.Obstacle.GetJelly() : null;
                if (j == null)
                {
                    j = new GameObject("Jelly");
                }
                Jelly jelly = j.GetComponent<Jelly>();
                if (jelly == null)
                {
                    jelly = j.AddComponent<Jelly>();
                }
                jelly.Initialize(s, field.GetJelly(px, py));
            }

            if (field.GetBlock(px, py) > 0)
            {
                GameObject b = MatchResources.Obstacle != null ? MatchResources.Obstacle.GetBlock() : null;
                if (b == null)
                {
                    b = new GameObject("Block");
                }
                BreakableBlock block = b.GetComponent<BreakableBlock>();
                if (block == null)
                {
                    block = b.AddComponent<BreakableBlock>();
                }
                block.Initialize(s, field.GetBlock(px, py));
            }
        }

        FillField();
    }

    /// <summary>
    /// The colours in play: the first chipCount entries of the profile's colour mask.
    /// </summary>
    private static int[] ColorSet(LevelProfile profile)
    {
        int count = Mathf.Max(1, profile.chipCount);
        List<int> colors = new List<int>();
        for (int i = 0; profile.colorMask != null && i < profile.colorMask.Length && colors.Count < count; i++)
        {
            colors.Add(profile.colorMask[i]);
        }
        for (int i = 0; colors.Count < count; i++)
        {
            if (!colors.Contains(i))
            {
                colors.Add(i);
            }
        }
        return colors.ToArray();
    }

    private int Row(int y)
    {
        return field.height - 1 - y;
    }

    /// <summary>
    /// Places the level's chips. Chip layer: 0 a random colour, n > 0 colour n - 1, below 0 none.
    /// Powerup layer n > 0 places Powerup n - 1; burner and extraTimer layers place those chips with
    /// their count. Random colours are picked so that no line is ready-made.
    /// </summary>
    private void FillField()
    {
        for (int y = 0; y < field.height; y++)
        {
            for (int x = 0; x < field.width; x++)
            {
                Slot s = _slots[x, y];
                if (s == null || s.GetBlock() != null)
                {
                    continue;
                }
                int py = Row(y);
                int chipValue = field.GetChip(x, py);
                if (chipValue < 0)
                {
                    continue;
                }
                int color = chipValue > 0 ? chipValue - 1 : SafeColor(x, y);

                Chip c;
                if (field.GetDrop(x, py) > 0)
                {
                    c = CreateDroppable(field.GetDrop(x, py) - 1);
                }
                else if (field.GetPowerup(x, py) > 0)
                {
                    c = CreatePowerup((Powerup)(field.GetPowerup(x, py) - 1), color);
                }
                else if (field.GetBurner(x, py) > 0)
                {
                    c = CreateBurner(color, field.GetBurner(x, py));
                }
                else if (field.GetExtraTimer(x, py) > 0)
                {
                    c = CreateExtraTime(color, field.GetExtraTimer(x, py));
                }
                else
                {
                    c = CreateSimple(color);
                }
                Place(c, s, s.transform.position);
            }
        }
    }

    /// <summary>
    /// A random colour that does not finish a line with the two chips to the left or below.
    /// </summary>
    private int SafeColor(int x, int y)
    {
        List<int> options = new List<int>(_colors);
        int left = SameColorRun(x - 1, y, x - 2, y);
        int down = SameColorRun(x, y - 1, x, y - 2);
        options.Remove(left);
        options.Remove(down);
        if (options.Count == 0)
        {
            return RandomColor();
        }
        return options[UnityEngine.Random.Range(0, options.Count)];
    }

    private int SameColorRun(int x1, int y1, int x2, int y2)
    {
        int a = ColorAt(x1, y1);
        return (a >= 0 && a == ColorAt(x2, y2)) ? a : -1;
    }

    private int ColorAt(int x, int y)
    {
        Slot s = GetSlot(x, y);
        Chip c = s != null ? s.GetChip() : null;
        return c != null ? c.id : -1;
    }

    public int RandomColor()
    {
        if (_colors.Length == 0)
        {
            return 0;
        }
        return _colors[UnityEngine.Random.Range(0, _colors.Length)];
    }
    #endregion

    #region Chips
    private void Place(Chip c, Slot s, Vector3 from)
    {
        if (c == null)
        {
            return;
        }
        c.transform.position = from;
        s.slotForChip.SetChip(c);
    }

    /// <summary>
    /// Builds a chip in code when no pool can hand one out, so the board still works without the
    /// pooled prefabs.
    /// </summary>
    private static Chip MakeChip(Type behaviour)
    {
        GameObject o = new GameObject(behaviour.Name);
        Chip c = o.AddComponent<Chip>();
        o.AddComponent<Animation>();
        o.AddComponent(behaviour);
        return c;
    }

    private Chip CreateSimple(int color)
    {
        Chip c = MatchResources.Chips != null ? MatchResources.Chips.GetChip(color) : null;
        if (c == null)
        {
            c = MakeChip(typeof(SimpleChip));
            ((SimpleChip)c.Destroyable).Init(color, false);
        }
        return c;
    }

    private Chip CreateBurner(int color, int count)
    {
        Chip c = MatchResources.Chips != null ? MatchResources.Chips.GetBurnerChip(color, count) : null;
        if (c != null)
        {
            SpecialSpawnTracker.SpawnSpecial(SpecialSpawnTracker.SpecialType.Burner);
        }
        return c != null ? c : CreateSimple(color);
    }

    private Chip CreateExtraTime(int color, int seconds)
    {
        Chip c = MatchResources.Chips != null ? MatchResources.Chips.GetExtraTimeChip(color, seconds) : null;
        return c != null ? c : CreateSimple(color);
    }

    private Chip CreateStone()
    {
        GameObject o = MatchResources.Item != null ? MatchResources.Item.GetStone() : null;
        Chip c = o != null ? o.GetComponent<Chip>() : null;
        if (c == null)
        {
            if (o != null)
            {
                Destroy(o);
            }
            c = MakeChip(typeof(StoneChip));
        }
        c.id = -1;
        SpecialSpawnTracker.SpawnSpecial(SpecialSpawnTracker.SpecialType.Stone);
        return c;
    }

    private Chip CreateDroppable(int kind)
    {
        GameObject o = MatchResources.Item != null ? MatchResources.Item.GetDroppable() : null;
        Chip c = o != null ? o.GetComponent<Chip>() : null;
        if (c == null || !(c.Destroyable is DroppableChip))
        {
            if (o != null)
            {
                Destroy(o);
            }
            c = MakeChip(typeof(DroppableChip));
        }
        ((DroppableChip)c.Destroyable).Init(kind);
        return c;
    }

    /// <summary>
    /// The first kind of special ingredient that the goal still needs more of than the board holds;
    /// -1 when none.
    /// </summary>
    private int NeededDroppable()
    {
        int[] needed = SessionAssistant.main != null ? SessionAssistant.main.targetSugarDropsCount : null;
        if (needed == null)
        {
            return -1;
        }
        int[] onBoard = new int[needed.Length];
        foreach (Chip c in GetAllChips())
        {
            DroppableChip drop = c.Destroyable as DroppableChip;
            if (drop != null && drop.kind >= 0 && drop.kind < onBoard.Length)
            {
                onBoard[drop.kind]++;
            }
        }
        for (int i = 0; i < needed.Length; i++)
        {
            if (needed[i] > onBoard[i])
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// A new chip for a generator: a special ingredient, a stone or a burner when the level's
    /// spawn rule allows one now, otherwise a plain chip of a random colour.
    /// </summary>
    private Chip CreateGenerated()
    {
        int drop = NeededDroppable();
        if (drop >= 0 && SpecialSpawnTracker.CanSpawnSpecial(SpecialSpawnTracker.SpecialType.Droppable))
        {
            return CreateDroppable(drop);
        }
        if (SpecialSpawnTracker.CanSpawnSpecial(SpecialSpawnTracker.SpecialType.Stone))
        {
            return CreateStone();
        }
        if (SpecialSpawnTracker.CanSpawnSpecial(SpecialSpawnTracker.SpecialType.Burner))
        {
            return CreateBurner(RandomColor(), _SPAWNED_BURNER_COUNT);
        }
        return CreateSimple(RandomColor());
    }

    private Chip CreatePowerup(Powerup type, int color)
    {
        ChipResources res = MatchResources.Chips;
        Chip c = null;
        Type behaviour;
        switch (type)
        {
            case Powerup.SimpleBomb:
                c = res != null ? res.GetSimpleBomb(color) : null;
                behaviour = typeof(SimpleBomb);
                break;
            case Powerup.CrossBomb:
                c = res != null ? res.GetCrossBomb(color) : null;
                behaviour = typeof(CrossBomb);
                break;
            case Powerup.HorizontalBomb:
                c = res != null ? res.GetHorizontalBomb(color) : null;
                behaviour = typeof(HorizontalBomb);
                break;
            case Powerup.VerticalBomb:
                c = res != null ? res.GetVerticalBomb(color) : null;
                behaviour = typeof(VerticalBomb);
                break;
            case Powerup.StrikeBomb:
                c = res != null ? res.GetStrikeBomb(color) : null;
                behaviour = typeof(StrikeBomb);
                break;
            case Powerup.CoconutBomb:
                c = res != null ? res.GetCoconutBomb(color) : null;
                behaviour = typeof(CoconutBomb);
                break;
            case Powerup.ColorBomb:
            case Powerup.WildBomb:
                c = res != null ? res.GetWildBomb(color) : null;
                behaviour = typeof(WildBomb);
                break;
            default:
                // Rocket and line kinds are line bombs in the direction their name gives.
                string name = type.ToString();
                if (name.Contains("Horizontal"))
                {
                    return CreatePowerup(Powerup.HorizontalBomb, color);
                }
                if (name.Contains("Vertical"))
                {
                    return CreatePowerup(Powerup.VerticalBomb, color);
                }
                return CreatePowerup(Powerup.SimpleBomb, color);
        }

        if (c == null)
        {
            c = MakeChip(behaviour);
            ((BaseBomb)c.Destroyable).Init(color);
        }
        return c;
    }

    /// <summary>
    /// Puts a powerup in slot (x, y), in the colour of the chip it replaces (a random colour if the
    /// slot was empty). The old chip leaves the slot; one that is not already being destroyed goes
    /// back to its pool. Returns null where there is no slot or a block fills it.
    /// </summary>
    public Chip AddPowerup(int x, int y, Powerup type)
    {
        Slot s = GetSlot(x, y);
        if (s == null || s.GetBlock() != null)
        {
            return null;
        }

        Chip old = s.GetChip();
        if (old != null && old.Destroyable is DroppableChip)
        {
            return null;
        }
        int color = (old != null && old.id >= 0) ? old.id : RandomColor();
        if (old != null)
        {
            old.ParentRemove();
            if (!old.destroying)
            {
                old.Return();
            }
        }

        Chip c = CreatePowerup(type, color);
        Place(c, s, s.transform.position);
        return c;
    }

    /// <summary>
    /// Puts a powerup in place of a random plain chip; null when the board has none.
    /// </summary>
    public Chip AddPowerup(Powerup type)
    {
        SimpleChip[] chips = GetAllSimpleChips();
        List<Slot> free = new List<Slot>();
        for (int i = 0; i < chips.Length; i++)
        {
            if (!chips[i].matching && !chips[i].chip.destroying && chips[i].chip.parentSlot != null)
            {
                free.Add(chips[i].chip.parentSlot.slot);
            }
        }
        if (free.Count == 0)
        {
            return null;
        }
        Slot s = free[UnityEngine.Random.Range(0, free.Count)];
        return AddPowerup(s.x, s.y, type);
    }

    /// <summary>
    /// The plain chips on the board (burner and extra-time chips not included).
    /// </summary>
    public SimpleChip[] GetAllSimpleChips()
    {
        List<SimpleChip> result = new List<SimpleChip>();
        foreach (Chip c in GetAllChips())
        {
            SimpleChip simple = c.Destroyable as SimpleChip;
            if (simple != null && simple.GetType() == typeof(SimpleChip))
            {
                result.Add(simple);
            }
        }
        return result.ToArray();
    }

    public List<Chip> GetAllChips()
    {
        List<Chip> result = new List<Chip>();
        if (_slots == null)
        {
            return result;
        }
        foreach (Slot s in _slots)
        {
            if (s == null)
            {
                continue;
            }
            Chip c = s.GetChip();
            if (c != null)
            {
                result.Add(c);
            }
        }
        return result;
    }

    public List<Chip> GetChipsOfColor(int color)
    {
        List<Chip> result = new List<Chip>();
        foreach (Chip c in GetAllChips())
        {
            if (c.id == color && c.id >= 0 && !c.destroying)
            {
                result.Add(c);
            }
        }
        return result;
    }

    /// <summary>
    /// The colour with the most chips on the board.
    /// </summary>
    public int GetCommonColor()
    {
        Dictionary<int, int> counts = new Dictionary<int, int>();
        int best = RandomColor();
        int bestCount = 0;
        foreach (Chip c in GetAllChips())
        {
            if (c.id < 0 || c.destroying)
            {
                continue;
            }
            int n;
            counts.TryGetValue(c.id, out n);
            counts[c.id] = ++n;
            if (n > bestCount)
            {
                bestCount = n;
                best = c.id;
            }
        }
        return best;
    }

    public bool AnyChipMoving()
    {
        foreach (Chip c in GetAllChips())
        {
            if (c.move)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Slots and obstacles
    public Slot GetSlot(int x, int y)
    {
        if (_slots == null || x < 0 || y < 0 || x >= _slots.GetLength(0) || y >= _slots.GetLength(1))
        {
            return null;
        }
        return _slots[x, y];
    }

    public Slot GetNearSlot(int x, int y, Side side)
    {
        switch (side)
        {
            case Side.Top: return GetSlot(x, y + 1);
            case Side.Bottom: return GetSlot(x, y - 1);
            case Side.Right: return GetSlot(x + 1, y);
            case Side.Left: return GetSlot(x - 1, y);
            case Side.TopRight: return GetSlot(x + 1, y + 1);
            case Side.TopLeft: return GetSlot(x - 1, y + 1);
            case Side.BottomRight: return GetSlot(x + 1, y - 1);
            case Side.BottomLeft: return GetSlot(x - 1, y - 1);
            default: return GetSlot(x, y);
        }
    }

    public Jelly GetJelly(int x, int y)
    {
        Slot s = GetSlot(x, y);
        return s != null ? s.GetJelly() : null;
    }

    public void JellyCrush(int x, int y)
    {
        Jelly jelly = GetJelly(x, y);
        if (jelly != null)
        {
            jelly.JellyCrush();
        }
    }

    /// <summary>
    /// Crushes the block at (x, y); with radius, also those in the four cells around it.
    /// </summary>
    public void BlockCrush(int x, int y, bool radius)
    {
        CrushBlockAt(x, y);
        if (!radius)
        {
            return;
        }
        CrushBlockAt(x + 1, y);
        CrushBlockAt(x - 1, y);
        CrushBlockAt(x, y + 1);
        CrushBlockAt(x, y - 1);
    }

    private void CrushBlockAt(int x, int y)
    {
        Slot s = GetSlot(x, y);
        if (s != null && s.GetBlock() != null)
        {
            s.GetBlock().BlockCrush();
        }
    }

    public int GetJellyCount()
    {
        int count = 0;
        if (_slots == null)
        {
            return 0;
        }
        foreach (Slot s in _slots)
        {
            if (s != null && s.GetJelly() != null)
            {
                count++;
            }
        }
        return count;
    }

    public int GetPlateCount()
    {
        int count = 0;
        if (_slots == null)
        {
            return 0;
        }
        foreach (Slot s in _slots)
        {
            if (s != null && s.GetBlock() != null)
            {
                count++;
            }
        }
        return count;
    }
    #endregion

    #region Gravity
    /// <summary>
    /// Fills every empty slot it can: from the nearest slot above (holes are passed over, a block
    /// or a wall stops the fall), from the teleport that leads into it, or, in a generator, with a
    /// new chip that starts above the board. Chips then slide to their slots. Returns true if
    /// anything moved.
    /// </summary>
    public bool Gravity()
    {
        bool any = false;
        bool changed = true;
        int[] spawned = new int[field.width];
        // The pass limit stops a hole from circling for ever through a teleport loop.
        for (int pass = 0; changed && pass < field.width * field.height; pass++)
        {
            changed = false;
            for (int x = 0; x < field.width; x++)
            {
                for (int y = 0; y < field.height; y++)
                {
                    Slot s = _slots[x, y];
                    if (s == null || s.GetBlock() != null || s.GetChip() != null)
                    {
                        continue;
                    }

                    Slot source = GetSource(s);
                    if (source != null)
                    {
                        Chip c = source.GetChip();
                        if (c != null && c.can_move && !c.destroying)
                        {
                            SlotTeleport teleport = source.GetComponent<SlotTeleport>();
                            if (teleport != null && teleport.Target == s && AnimationAssistant.main != null)
                            {
                                AnimationAssistant.main.TeleportChipExplicit(c, s, teleport);
                            }
                            else
                            {
                                s.slotForChip.SetChip(c);
                            }
                            changed = true;
                        }
                        continue;
                    }

                    if (s.generator)
                    {
                        spawned[x]++;
                        Place(CreateGenerated(), s, s.transform.position + new Vector3(0f, spawned[x], 0f));
                        changed = true;
                    }
                }
            }
            any |= changed;
        }
        return any;
    }

    private Slot GetSource(Slot s)
    {
        Slot source;
        if (_teleportSources.TryGetValue(s, out source))
        {
            return source;
        }

        for (int y = s.y + 1; y < field.height; y++)
        {
            Slot above = _slots[s.x, y];
            if (above == null)
            {
                continue;
            }
            Slot below = GetSlot(s.x, y - 1);
            if (above.HasWall(Side.Bottom) || (below != null && below.HasWall(Side.Top)))
            {
                return null;
            }
            if (above.GetBlock() != null)
            {
                return null;
            }
            return above;
        }
        return null;
    }
    #endregion

    #region Matching
    /// <summary>
    /// Finds every line of three or more chips of one colour and joins lines that share a chip
    /// into one match (an L or T shape).
    /// </summary>
    public List<Match> FindMatches()
    {
        int w = field.width;
        int h = field.height;
        int[,] ids = ColorGrid(null, null);
        Match[,] owner = new Match[w, h];
        List<Match> matches = new List<Match>();

        for (int pass = 0; pass < 2; pass++)
        {
            bool horizontal = pass == 0;
            int outer = horizontal ? h : w;
            int inner = horizontal ? w : h;
            for (int o = 0; o < outer; o++)
            {
                int i = 0;
                while (i < inner)
                {
                    int color = horizontal ? ids[i, o] : ids[o, i];
                    int j = i + 1;
                    while (j < inner && color >= 0 && (horizontal ? ids[j, o] : ids[o, j]) == color)
                    {
                        j++;
                    }
                    int length = j - i;
                    if (color >= 0 && length >= 3)
                    {
                        Match m = null;
                        for (int k = i; k < j; k++)
                        {
                            Match other = horizontal ? owner[k, o] : owner[o, k];
                            if (other != null)
                            {
                                m = other;
                            }
                        }
                        if (m == null)
                        {
                            m = new Match();
                            matches.Add(m);
                        }
                        for (int k = i; k < j; k++)
                        {
                            int x = horizontal ? k : o;
                            int y = horizontal ? o : k;
                            if (owner[x, y] == null)
                            {
                                owner[x, y] = m;
                                m.chips.Add(_slots[x, y].GetChip());
                            }
                        }
                        if (horizontal)
                        {
                            m.horizontal = Mathf.Max(m.horizontal, length);
                        }
                        else
                        {
                            m.vertical = Mathf.Max(m.vertical, length);
                        }
                    }
                    i = j;
                }
            }
        }
        return matches;
    }

    /// <summary>
    /// The colour of each resting, matchable chip, -1 elsewhere; slots a and b trade places first
    /// when given.
    /// </summary>
    private int[,] ColorGrid(Slot a, Slot b)
    {
        int[,] ids = new int[field.width, field.height];
        for (int x = 0; x < field.width; x++)
        {
            for (int y = 0; y < field.height; y++)
            {
                Slot s = _slots[x, y];
                Chip c = s != null ? s.GetChip() : null;
                ids[x, y] = (c != null && c.IsMatcheble()) ? c.id : -1;
            }
        }
        if (a != null && b != null)
        {
            int t = ids[a.x, a.y];
            ids[a.x, a.y] = ids[b.x, b.y];
            ids[b.x, b.y] = t;
        }
        return ids;
    }

    private static bool LineAt(int[,] ids, int x, int y)
    {
        int color = ids[x, y];
        if (color < 0)
        {
            return false;
        }
        int w = ids.GetLength(0);
        int h = ids.GetLength(1);
        int run = 1;
        for (int i = x - 1; i >= 0 && ids[i, y] == color; i--) run++;
        for (int i = x + 1; i < w && ids[i, y] == color; i++) run++;
        if (run >= 3)
        {
            return true;
        }
        run = 1;
        for (int i = y - 1; i >= 0 && ids[x, i] == color; i--) run++;
        for (int i = y + 1; i < h && ids[x, i] == color; i++) run++;
        return run >= 3;
    }

    /// <summary>
    /// True if the chip now in slot s stands in a line of three or more.
    /// </summary>
    public bool HasMatchAt(Slot s)
    {
        return s != null && LineAt(ColorGrid(null, null), s.x, s.y);
    }

    public static bool CanSwap(Slot a, Slot b)
    {
        if (a == null || b == null || Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y) != 1)
        {
            return false;
        }
        if (a.HasWall(SideTo(a, b)) || b.HasWall(SideTo(b, a)))
        {
            return false;
        }
        Chip ca = a.GetChip();
        Chip cb = b.GetChip();
        return ca != null && cb != null && ca.can_move && cb.can_move && !ca.destroying && !cb.destroying;
    }

    public static Side SideTo(Slot from, Slot to)
    {
        if (to.x > from.x) return Side.Right;
        if (to.x < from.x) return Side.Left;
        if (to.y > from.y) return Side.Top;
        return Side.Bottom;
    }

    /// <summary>
    /// True if some swap of two neighbours makes a line, sets off a swap bomb or mixes two bombs.
    /// </summary>
    public bool HasMove()
    {
        int[,] ids = ColorGrid(null, null);
        foreach (Slot a in _slots)
        {
            if (a == null)
            {
                continue;
            }
            Slot[] near = { GetSlot(a.x + 1, a.y), GetSlot(a.x, a.y + 1) };
            foreach (Slot b in near)
            {
                if (!CanSwap(a, b))
                {
                    continue;
                }
                if (AnimationAssistant.IsSwapSpecial(a.GetChip()) || AnimationAssistant.IsSwapSpecial(b.GetChip()))
                {
                    return true;
                }
                if (a.GetChip().Destroyable is BaseBomb && b.GetChip().Destroyable is BaseBomb)
                {
                    return true;
                }
                int t = ids[a.x, a.y];
                ids[a.x, a.y] = ids[b.x, b.y];
                ids[b.x, b.y] = t;
                bool line = LineAt(ids, a.x, a.y) || LineAt(ids, b.x, b.y);
                ids[b.x, b.y] = ids[a.x, a.y];
                ids[a.x, a.y] = t;
                if (line)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Deals the plain chips' colours out again until no line is ready-made and a move exists.
    /// </summary>
    public void ShuffleChips()
    {
        SimpleChip[] chips = GetAllSimpleChips();
        if (chips.Length == 0)
        {
            return;
        }
        List<int> colors = new List<int>();
        for (int i = 0; i < chips.Length; i++)
        {
            colors.Add(chips[i].chip.id);
        }

        for (int attempt = 0; attempt < 100; attempt++)
        {
            for (int i = colors.Count - 1; i > 0; i--)
            {
                int k = UnityEngine.Random.Range(0, i + 1);
                int t = colors[i];
                colors[i] = colors[k];
                colors[k] = t;
            }
            // After half the attempts fresh colours are dealt, for boards too small to reorder.
            for (int i = 0; i < chips.Length; i++)
            {
                int color = attempt < 50 ? colors[i] : RandomColor();
                chips[i].Init(color, chips[i].chip.perfect);
                chips[i].gameObject.name = chips[i].chip.GetName();
            }
            if (FindMatches().Count == 0 && HasMove())
            {
                return;
            }
        }
    }
    #endregion
}
