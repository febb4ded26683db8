using System.Collections.Generic;
using LANTAVAN.Localization;

/// <summary>
/// A celebrity guest: the items they hint at, the completed-level counts at which each hint toot
/// may appear (one per requirement, ascending), and the coin bonus (0.1 = +10%) while visiting.
/// </summary>
public class Celebrity
{
	public int id;
	public string name;
	/// <summary>
	/// Levels to complete before the first hint appears; shown on the hidden polaroid.
	/// </summary>
	public int unlockLevel;
	public float reward;
	public List<CelebrityRequirement> requirements;
	public List<int> tootProgressionTargets;

	public Celebrity(int celebId, string celebName, float celebReward, List<int> targets, List<CelebrityRequirement> reqs)
	{
		id = celebId;
		name = celebName;
		reward = celebReward;
		tootProgressionTargets = targets;
		requirements = reqs;
		unlockLevel = targets[0];
	}

	/// <summary>
	/// The translation under "celebName" + id, or the stored name when there is none.
	/// </summary>
	public string GetLocalName()
	{
		string key = "celebName" + id;
		string local = LocalizationMediator.Localize(key);
		return string.IsNullOrEmpty(local) || local == key ? name : local;
	}
}
