/*
 * Defines the serializable data for one level: board size, colours, star score thresholds, goal,
 * move count and duraction limits, special spawn settings, and per-cell layers such as slots,
 * generators, walls, jelly and ice. Every per-cell layer is a flat 144-entry array that stores a
 * fixed 12x12 grid in row-major order. Paired Get/Set accessors read and write these arrays at
 * index y * 12 + x. A few hidden counters and Image references sit alongside the level data, and
 * GetClone copies the settings into a new profile.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings for one kind of special piece, used by the stone, burner and droppable spawn fields
/// below; the defaults are 0.1, 1 and 1.
/// </summary>
[System.Serializable]
public class SpecialSpawn
{
    public SpawnType type;

    public float percentage = 0.1f;
    public int interval = 1;
    public int fieldAmount = 1;
}

[System.Serializable]
public class LevelProfile
{
    /// <summary>
    /// Must stay equal to the literal 12 that sizes the per-cell arrays, because the constructor
    /// and the accessors index with it.
    /// </summary>
    const int maxSize = 12;

    // INITALIZATION
    public int width = 9;
    /// <summary>
    /// The board defaults to 9x9 inside the 12x12 storage grid.
    /// </summary>
    public int height = 9;

    public int chipCount = 6;
    /// <summary>
    /// The default colour list has six entries, 0 to 5, matching the default chipCount of 6.
    /// </summary>
    public int[] colorMask = new int[]{ 0, 1, 2, 3, 4, 5 };

    public int targetColorCount = 30;

    /// <summary>
    /// Six per-type amounts, summed by GetDroppableTotal.
    /// </summary>
    public int[] droppableAmount = new int[6];
    public int[] droppableMask = new int[] { 0, 1, 2, 3, 4, 5 };

    // REQUIRMENTS
    public int targetSugarDropsCount;

    public bool isHardLevel = false;

    /// <summary>
    /// Star thresholds in score points; ScoreBarNotch divides each one by thirdStarScore to place
    /// its notch, so the third threshold stands for the full bar.
    /// </summary>
    public int firstStarScore = 100;
    public int secondStarScore = 200;
    public int thirdStarScore = 300;

    public FieldTarget target;
    public int moveCount = 30;
    public int duraction = 100;
    /// <summary>
    /// Per-index goal amounts, read and written through GetTargetCount and SetTargetCount; six
    /// slots by default.
    /// </summary>
    public int[] countOfEachTargetCount = new int[6];
    public Limitation limitation;

    public int generatedBombMinCount = 5;

    public int generatedBombMaxCount = 5;

    public int[] bombCount;

    public SpecialSpawn stoneSpawn = new SpecialSpawn();
    public SpecialSpawn burnerSpawn = new SpecialSpawn();
    public SpecialSpawn droppableSpawn = new SpecialSpawn();

    /// <summary>
    /// Per-cell layers are indexed y * 12 + x, so cell (3, 2) is entry 27.
    /// </summary>
    public bool[] slot = new bool[12 * 12];

    public int[] gravity = new int[12 * 12];
    public bool[] generator = new bool[12 * 12];
    public bool[] chipGenerator = new bool[12 * 12];
    public int[] teleport = new int[12 * 12];
    public bool[] teleportArt = new bool[12 * 12];
    public bool[] sugarDrop = new bool[12 * 12];
    /// <summary>
    /// Fields hidden from the inspector hold counters and icons rather than layout, and GetClone
    /// does not copy them.
    /// </summary>
    [HideInInspector]
    public int jellyCounter;

    public Image jellyIcon;
    [HideInInspector]
    public int currentScoreCounter;

    [HideInInspector]
    public int targetScoreCounter;
    [HideInInspector]
    public int[] colorTargetCounters;

    public int[] chip = new int[12 * 12];
    public int[] drops = new int[12 * 12];
    public int[] jelly = new int[12 * 12];
    public int[] block = new int[12 * 12];
    public int[] sachet = new int[12 * 12];
    public int[] branch = new int[12 * 12];
    public int[] weed = new int[12 * 12];
    public int[] ice = new int[12 * 12];
    public int[] burner = new int[12 * 12];
    public int[] extraTimer = new int[12 * 12];
    public int[] powerup = new int[12 * 12];

    [HideInInspector]
    public int[] sugarCounters = new int[3];
    [HideInInspector]
    public Image[] colorTargetIcons;
    [HideInInspector]
    public int blockCounter;

    public Image blockIcon;
    [HideInInspector]
    public int[] bombFireTargetCounters;
    public Image[] sugarIcons;
    public Image[] bombFireTargetIcons;

    public bool[] wallV = new bool[12 * 12];
    public bool[] wallH = new bool[12 * 12];

	/// <summary>
	/// Sets defaults over the full 12x12 storage grid, independent of width and height: every cell
	/// is a slot, row y = 0 is all generators, and row y = 11 is all sugar drops.
	/// </summary>
	public LevelProfile()
	{
		for (int x = 0; x < maxSize; x++)
		{
			for (int y = 0; y < maxSize; y++)
			{
				SetSlot(x, y, true);
			}
		}

		for (int x = 0; x < maxSize; x++)
			SetGenerator (x, 0, true);

		for (int x = 0; x < maxSize; x++)
			SetSugarDrop(x, maxSize - 1, true);
	}

    /// <summary>
    /// There is no range check: index must fall within countOfEachTargetCount, 0 to 5 by default,
    /// or an IndexOutOfRangeException is thrown.
    /// </summary>
    public void SetTargetCount(int index, int target)
    {
        countOfEachTargetCount[index] = target;
    }

    public int GetTargetCount(int index)
    {
        return countOfEachTargetCount[index];
    }

    /// <summary>
    /// Returns 0 for an empty array; for example, amounts {3, 0, 2, 0, 0, 0} give 5.
    /// </summary>
    public int GetDroppableTotal()
    {
        int result = 0;

        for (int i = 0; i < droppableAmount.Length; i++)
            result += droppableAmount[i];

        return result;
    }

	/// <summary>
	/// The accessors do not check x and y: x = 12, y = 0 maps to index 12, which is cell (0, 1),
	/// while indices outside 0 to 143 throw.
	/// </summary>
	public bool GetSlot(int x, int y) { return slot[y * maxSize + x]; }
	public void SetSlot(int x, int y, bool v) { slot[y * maxSize + x] = v; }

	public int GetGravity(int x, int y) { return gravity[y * maxSize + x]; }
	public void SetGravity(int x, int y, int v) { gravity[y * maxSize + x] = v; }

	public bool GetGenerator(int x, int y) { return generator[y * maxSize + x]; }
	public void SetGenerator(int x, int y, bool v) { generator[y * maxSize + x] = v; }

    public bool GetChipGenerator(int x, int y) { return chipGenerator[y * maxSize + x]; }
    public void SetChipGenerator(int x, int y, bool v) { chipGenerator[y * maxSize + x] = v; }

	public int GetTeleport(int x, int y) { return teleport[y * maxSize + x]; }
	public void SetTeleport(int x, int y, int v) { teleport[y * maxSize + x] = v; }

	public bool GetTeleportArt(int x, int y) { return teleportArt[y * maxSize + x]; }
	public void SetTeleportArt(int x, int y, bool v) { teleportArt[y * maxSize + x] = v; }

	public bool GetSugarDrop(int x, int y) { return sugarDrop[y * maxSize + x]; }
	public void SetSugarDrop(int x, int y, bool v) { sugarDrop[y * maxSize + x] = v; }

	public int GetChip(int x, int y) { return chip[y * maxSize + x]; }
	public void SetChip(int x, int y, int v) { chip[y * maxSize + x] = v; }

	public int GetDrop(int x, int y) { return drops[y * maxSize + x]; }
	public void SetDrop(int x, int y, int v) { drops[y * maxSize + x] = v; }

	public int GetJelly(int x, int y) { return jelly[y * maxSize + x]; }
	public void SetJelly(int x, int y, int v) { jelly[y * maxSize + x] = v; }

	public int GetBlock(int x, int y) { return block[y * maxSize + x]; }
	public void SetBlock(int x, int y, int v) { block[y * maxSize + x] = v; }

	public int GetSachet(int x, int y) { return sachet[y * maxSize + x]; }
	public void SetSachet(int x, int y, int v) { sachet[y * maxSize + x] = v; }

	public int GetBranch(int x, int y) { return branch[y * maxSize + x]; }
	public void SetBranch(int x, int y, int v) { branch[y * maxSize + x] = v; }

	public int GetWeed(int x, int y) { return weed[y * maxSize + x]; }
	public void SetWeed(int x, int y, int v) { weed[y * maxSize + x] = v; }

	public int GetIce(int x, int y) { return ice[y * maxSize + x]; }
	public void SetIce(int x, int y, int v) { ice[y * maxSize + x] = v; }

	public int GetBurner(int x, int y) { return burner[y * maxSize + x]; }
	public void SetBurner(int x, int y, int v) { burner[y * maxSize + x] = v; }

	public int GetExtraTimer(int x, int y) { return extraTimer[y * maxSize + x]; }
	public void SetExtraTimer(int x, int y, int v) { extraTimer[y * maxSize + x] = v; }

	public int GetPowerup(int x, int y) { return powerup[y * maxSize + x]; }
	public void SetPowerup(int x, int y, int v) { powerup[y * maxSize + x] = v; }

    public bool GetWallV(int x, int y) { return wallV[y * maxSize + x]; }
    public bool GetWallH(int x, int y) { return wallH[y * maxSize + x]; }

    public void SetWallV(int x, int y, bool v) { wallV[y * maxSize + x] = v; }
    public void SetWallH(int x, int y, bool v) { wallH[y * maxSize + x] = v; }

    /// <summary>
    /// Arrays are assigned by reference, so the clone shares every array with this profile and
    /// editing a cell in one changes the other. Fields not listed, such as
    /// limitation, bombCount, the spawn settings and isHardLevel, keep the constructor defaults
    /// instead.
    /// </summary>
    public LevelProfile GetClone()
    {
        return new LevelProfile
        {
            width = width,
            height = height,

            chipCount = chipCount,
            colorMask = colorMask,

            countOfEachTargetCount = countOfEachTargetCount,
            targetSugarDropsCount = targetSugarDropsCount,

			droppableAmount = droppableAmount,
			droppableMask = droppableMask,

			targetColorCount = targetColorCount,

			firstStarScore = firstStarScore,
			secondStarScore = secondStarScore,
			thirdStarScore = thirdStarScore,

            target = target,

			duraction = duraction,
			moveCount = moveCount,

			slot = slot,
			gravity = gravity,
			generator = generator,
			chipGenerator = chipGenerator,
			teleport = teleport,
			teleportArt = teleportArt,
			sugarDrop = sugarDrop,
			
			chip = chip,
            drops = drops,
			jelly = jelly,
			block = block,
			sachet = sachet,
			weed = weed,
			branch = branch,
			ice = ice,
			burner = burner,
			extraTimer = extraTimer,
			powerup = powerup,
			
			wallV = wallV,
			wallH = wallH
        };
    }
}
