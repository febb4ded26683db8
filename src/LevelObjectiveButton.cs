/*
 * Icon button that shows a level's objective on the start-level panel. Setup picks a sprite, a
 * type key and a help-image resource name from the level profile. Info later builds localization
 * keys and an analytics event name from that type key, so Setup must run before Info. The icon
 * tint follows the level type broadcast by StartLevelControl.OnPanelSet through the
 * AppearenceSetter base.
 */
using System;
using LANTAVAN.Localization;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.Popups;
using UserInterface.System;

public class LevelObjectiveButton : AppearenceSetter {
	public Image image;

	public Sprite dropIcon;
	public Sprite jellyIcon;
	public Sprite timeIcon;
	public Sprite movesIcon;
	public Sprite collectIcon;
	public Sprite destroyIcon;

	public Color hardLvlTint;

	/// <summary>
	/// Routes the base class's subscribe and unsubscribe calls straight to the static
	/// StartLevelControl.OnPanelSet event.
	/// </summary>
	protected override event Action<LevelType> OnChanged {
        add { UserInterface.Popups.StartLevelControl.OnPanelSet += value; }
        remove { UserInterface.Popups.StartLevelControl.OnPanelSet -= value; }
    }

    private string _resourceName;
	private string _type;

	public void Setup(LevelProfile profile) {
		SetImage(profile);
		image.SetNativeSize();
	}

	//UI CALL
	public void Info()
	{
        // Keys are built from _type; for example, Drop gives body key infoDropDesc and header
        // infoDrop.
        PopupMachine.Spawn(new GenericPopup("infoTitle", "info" + _type + "Desc", CloseTrigger.HandleSelf)
        .AddHeader("info" + _type)
        .AddImage(Resources.Load<Sprite>(_resourceName)), true);
		AnalyticsMediator.FireEvent ("General:Buttons:LevelInfo-" + _type);
	}

    private string Localize(string input) {
        return LocalizationMediator.Localize(input);
    }

	/// <summary>
	/// The target takes priority over the limitation: each listed target returns at once, and only
	/// unlisted targets fall through to the moves/time check. For example, a Jelly level with a
	/// move limit gets the jelly icon. If neither switch matches, the earlier values are kept.
	/// </summary>
	private void SetImage(LevelProfile profile) {
		switch(profile.target)
		{	
            case FieldTarget.Jelly:
                _type = "Jelly";
                _resourceName = "HOil";
                image.sprite = jellyIcon;
                return;

            case FieldTarget.SugarDrop:
                _type = "Drop";
                _resourceName = "HDrop";
                image.sprite = dropIcon;
                return;

            case FieldTarget.Color:
                _type = "Collect";
                _resourceName = "HCollect";
                image.sprite = collectIcon;
                return;

            case FieldTarget.Block:
                _type = "Block";
                _resourceName = "HDestroy";
                image.sprite = destroyIcon;
                return;

			// BombFire reuses the collect icon and help image but keeps its own type key, Bomb.
			case FieldTarget.BombFire:
                _type = "Bomb";
                _resourceName = "HCollect";
                image.sprite = collectIcon;
                return;
		}

		switch(profile.limitation) {
			case Limitation.Moves:
                _type = "Moves";
                _resourceName = "HMoves";
                image.sprite = movesIcon;
                return;

			case Limitation.Time:
                _type = "Time";
                _resourceName = "HTimer";
                image.sprite = timeIcon;
                return;
		}
	}

	protected override void SetAppearence(LevelType type) {
		// Hard levels get the inspector tint; every other type resets to white.
		image.color = type == LevelType.Hard ? hardLvlTint : Color.white;
	}
}
