using System;
using System.Collections.Generic;
using System.Globalization;
using BraleTix.Net;
using LANTAVAN.Server;
using UnityEngine;

/// <summary>
/// Celebrity progress. A celebrity is unlocked once every hint toot of theirs has been shown and
/// every item they asked for is equipped in the restaurant at once; unlocked ids are kept in the
/// game state's CelebritiesVisited. A newly unlocked celebrity visits at once, and otherwise one
/// unlocked celebrity visits each day; a visit gives its coin bonus for VisitLength won puzzles.
/// The visit is kept in PlayerPrefs.
/// </summary>
public static class CelebrityHandler
{
	private const int VisitLength = 3;

	/// <summary>
	/// The celebrity visiting now, or null. Set by CelebrityStartCheck.
	/// </summary>
	public static CelebritySavedInfo VisitingCelebrity;

	/// <summary>
	/// Whether the stats screen has shown the current visit; cleared when a visit starts.
	/// </summary>
	public static bool seenCelebrityStat = false;

	/// <summary>
	/// Items whose hint toot has been shown; null until UpdateCelebSeenProducts first runs.
	/// </summary>
	public static List<string> SeenCelebProducts;

	/// <summary>
	/// Every required item, mapped to the id of the celebrity who wants it.
	/// </summary>
	public static Dictionary<string, int> CelebIdProducts = BuildCelebIdProducts();

	private static bool _visitLoaded = false;
	private static DateTime _lastVisitDate = DateTime.MinValue;

	/// <summary>
	/// A fresh copy each time, so callers can compare an old copy with a later one.
	/// </summary>
	public static List<int> CelebsUnlocked
	{
		get
		{
			List<int> unlocked = new List<int>();
			List<int> visited = GameStateAssistant.CelebritiesVisited;
			if (visited == null)
			{
				return unlocked;
			}
			for (int i = 0; i < visited.Count; i++)
			{
				if (!unlocked.Contains(visited[i]) && GetCelebrityById(visited[i]) != null)
				{
					unlocked.Add(visited[i]);
				}
			}
			return unlocked;
		}
	}

	private static Dictionary<string, int> BuildCelebIdProducts()
	{
		Dictionary<string, int> products = new Dictionary<string, int>();
		for (int i = 0; i < CelebrityStandin.celebrities.Count; i++)
		{
			Celebrity c = CelebrityStandin.celebrities[i];
			for (int r = 0; r < c.requirements.Count; r++)
			{
				if (!products.ContainsKey(c.requirements[r].targetItem))
				{
					products.Add(c.requirements[r].targetItem, c.id);
				}
			}
		}
		return products;
	}

	public static Celebrity GetCelebrityById(int id)
	{
		return CelebrityStandin.celebrities.Find(c => c.id == id);
	}

	public static bool CheckCelebrityUnlocked(int id)
	{
		return CelebsUnlocked.Contains(id);
	}

	private static bool RequirementsMet(Celebrity celebrity)
	{
		List<string> equipped = GameStateAssistant.RestaurantConfiguration;
		for (int i = 0; i < celebrity.requirements.Count; i++)
		{
			if (!GameStateAssistant.TootsShown.Contains(celebrity.requirements[i].tootId)
				|| equipped == null || !equipped.Contains(celebrity.requirements[i].targetItem))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Unlocks celebrities whose requirements are now met, ends a visit that is over and starts the
	/// day's visit. Runs on the map and after each restaurant purchase.
	/// </summary>
	public static void CelebrityStartCheck()
	{
		LoadVisit();

		List<int> unlocked = CelebsUnlocked;
		for (int i = 0; i < CelebrityStandin.celebrities.Count; i++)
		{
			Celebrity c = CelebrityStandin.celebrities[i];
			if (!unlocked.Contains(c.id) && RequirementsMet(c))
			{
				GameStateAssistant.AddCelebrityVisited(c.id);
				unlocked.Add(c.id);
				StartVisit(c);
			}
		}

		DateTime today = NetManager.Instance.ServerTimeUTC.Date;
		if (VisitingCelebrity != null && (VisitingCelebrity.date != today || VisitingCelebrity.puzzlesSeen >= VisitLength))
		{
			VisitingCelebrity = null;
		}

		if (VisitingCelebrity == null && _lastVisitDate != today && unlocked.Count > 0)
		{
			StartVisit(GetCelebrityById(unlocked[UnityEngine.Random.Range(0, unlocked.Count)]));
		}
	}

	private static void StartVisit(Celebrity celebrity)
	{
		VisitingCelebrity = new CelebritySavedInfo(NetManager.Instance.ServerTimeUTC.Date, celebrity);
		_lastVisitDate = VisitingCelebrity.date;
		seenCelebrityStat = false;
		SaveVisit();
	}

	/// <summary>
	/// Counts a won puzzle towards the current visit.
	/// </summary>
	public static void IterateCelebritySeenCount()
	{
		if (VisitingCelebrity == null)
		{
			return;
		}
		VisitingCelebrity.puzzlesSeen++;
		SaveVisit();
	}

	private static void SaveVisit()
	{
		PlayerPrefs.SetString("CelebVisitDate", _lastVisitDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
		PlayerPrefs.SetInt("CelebVisitId", VisitingCelebrity == null ? -1 : VisitingCelebrity.chosenCelebrity.id);
		PlayerPrefs.SetInt("CelebVisitSeen", VisitingCelebrity == null ? 0 : VisitingCelebrity.puzzlesSeen);
	}

	private static void LoadVisit()
	{
		if (_visitLoaded)
		{
			return;
		}
		_visitLoaded = true;

		DateTime date;
		if (!DateTime.TryParseExact(PlayerPrefs.GetString("CelebVisitDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
		{
			return;
		}
		_lastVisitDate = date.Date;

		Celebrity celebrity = GetCelebrityById(PlayerPrefs.GetInt("CelebVisitId", -1));
		if (celebrity != null)
		{
			VisitingCelebrity = new CelebritySavedInfo(_lastVisitDate, celebrity, PlayerPrefs.GetInt("CelebVisitSeen"));
		}
	}

	/// <summary>
	/// How many of the celebrity's hint toots the player's progress allows: the number of
	/// progression targets reached by completed levels, at most one per requirement.
	/// </summary>
	public static int DetermineCelebrityAppearance(Celebrity celebrity)
	{
		int completed = Mediators.ProgressionMediator.GetCompletedLevels();
		int appearance = 0;
		for (int i = 0; i < celebrity.tootProgressionTargets.Count && i < celebrity.requirements.Count; i++)
		{
			if (completed >= celebrity.tootProgressionTargets[i])
			{
				appearance++;
			}
		}
		return appearance;
	}

	/// <summary>
	/// Rebuilds SeenCelebProducts from the toots shown so far.
	/// </summary>
	public static void UpdateCelebSeenProducts()
	{
		List<string> seen = new List<string>();
		List<int> shown = GameStateAssistant.TootsShown;
		for (int i = 0; i < CelebrityStandin.celebrities.Count; i++)
		{
			List<CelebrityRequirement> reqs = CelebrityStandin.celebrities[i].requirements;
			for (int r = 0; r < reqs.Count; r++)
			{
				if (shown != null && shown.Contains(reqs[r].tootId) && !seen.Contains(reqs[r].targetItem))
				{
					seen.Add(reqs[r].targetItem);
				}
			}
		}
		SeenCelebProducts = seen;
	}
}
