using System;
using System.Collections.Generic;
using LANTAVAN.Server;
using LANTAVAN.Utilities;

/// <summary>
/// Remembers, per celebrity, the polaroid state last shown on the celebrity wall (so a change
/// can be animated once) and how many hint toots the player has already read, kept in the
/// "polaroidTracker" file.
/// </summary>
public static class PolaroidTracker
{
	private const string FileName = "polaroidTracker";

	/// <summary>
	/// Raised when the player has read a celebrity's toots, so unread badges can update.
	/// </summary>
	public static event Action OnMessagesChecked;

	public class TrackerData
	{
		public Dictionary<int, PolaroidState> lastStates = new Dictionary<int, PolaroidState>();
		public Dictionary<int, int> lastSeenAmounts = new Dictionary<int, int>();
	}

	private static TrackerData _data;

	private static TrackerData Data
	{
		get
		{
			if (_data == null)
			{
				Init();
			}
			return _data;
		}
	}

	public static void Init()
	{
		_data = null;
		if (FileIO.FileExists(FileName, string.Empty))
		{
			_data = FileIO.Deserialize<TrackerData>(FileIO.ReadFromDisk<byte[]>(FileName, string.Empty));
		}
		if (_data == null)
		{
			_data = new TrackerData();
		}
	}

	public static void Save()
	{
		FileIO.WriteToDisk(FileIO.SerializeToBytes(Data), FileName, string.Empty);
	}

	public static PolaroidState GetLastState(int celebId)
	{
		PolaroidState state;
		return Data.lastStates.TryGetValue(celebId, out state) ? state : PolaroidState.unset;
	}

	/// <summary>
	/// Not saved here; the caller saves once after updating every polaroid.
	/// </summary>
	public static void SetLastState(int celebId, PolaroidState state)
	{
		Data.lastStates[celebId] = state;
	}

	public static int GetLastSeenAmount(int celebId)
	{
		int amount;
		return Data.lastSeenAmounts.TryGetValue(celebId, out amount) ? amount : 0;
	}

	public static void SetLastSeenAmount(int celebId, int amount)
	{
		Data.lastSeenAmounts[celebId] = amount;
		Save();
		if (OnMessagesChecked != null)
		{
			OnMessagesChecked();
		}
	}

	/// <summary>
	/// Hint toots shown but not yet read, over all celebrities.
	/// </summary>
	public static int TotalUnreadMessages()
	{
		int total = 0;
		List<int> shown = GameStateAssistant.TootsShown;
		for (int i = 0; i < CelebrityStandin.celebrities.Count; i++)
		{
			Celebrity c = CelebrityStandin.celebrities[i];
			int seen = 0;
			for (int r = 0; r < c.requirements.Count; r++)
			{
				if (shown != null && shown.Contains(c.requirements[r].tootId))
				{
					seen++;
				}
			}
			total += Math.Max(0, seen - GetLastSeenAmount(c.id));
		}
		return total;
	}
}
