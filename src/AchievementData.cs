/// <summary>
/// Holds one achievement row built from text fields. The type name is parsed into AchievementTypeE,
/// an empty unlock ID becomes 0, and rewards are split on '*'. IsGotReward starts false. IsDiamond
/// is true when any reward entry contains AchievementManager.DIAMOND as a substring.
/// </summary>
public class AchievementData
{
    public int ID;
    public string Name;
    public AchievementTypeE Type;

    public int UnlockId;

    public int Completed;

    public string Desc;

    public string[] Rewards;

    public bool IsGotReward;

    public AchievementData(int id, string name, string type, string unlockId, int completed, string desc,
        string reward)
    {
        ID = id;
        Name = name;
        Type = (AchievementTypeE)System.Enum.Parse(typeof(AchievementTypeE), type);
        UnlockId = string.IsNullOrEmpty(unlockId) ? 0 : int.Parse(unlockId);
        Completed = completed;
        Desc = desc;
        Rewards = reward.Split('*');
        IsGotReward = false;
    }

    public bool IsDiamond
    {
        get
        {
            for (int i = 0; i < Rewards.Length; i++)
            {
                if (Rewards[i].IndexOf(AchievementManager.DIAMOND) >= 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
