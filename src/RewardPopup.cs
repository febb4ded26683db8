/*
 * Popup data for the Ui_Reward prefab, read by RewardControl: which reward item to spawn, an
 * optional open callback, an amount, a subtext key or an unlock flag. Each constructor sets only
 * its own fields. The others keep their defaults, so the last two constructors leave Amount at 0,
 * not -1.
 */
using System;

using UserInterface.System;

public class RewardPopup : Popup {
  public RewardPopup(string spawnName, Action onOpen = null, int amount = -1){
      SpawnName = spawnName;
      OnOpen = onOpen;
	    Amount = amount;
  }

    public RewardPopup(string spawnName, Action onOpen, string subtextKey) {
        SpawnName = spawnName;
        OnOpen = onOpen;
        SubtextKey = subtextKey;
    }

    public RewardPopup(string spawnName, bool showUnlock) {
        SpawnName = spawnName;
        ShowUnlocked = showUnlock;
    }

    protected override string UiToLoad {
    get { return "Ui_Reward"; }
  }

  public string SpawnName { get; private set; }

	public string SubtextKey { get; private set; }

	public Action OnOpen { get; private set; }

	public int Amount { get; private set; }

	public bool ShowUnlocked { get; private set; }
}
