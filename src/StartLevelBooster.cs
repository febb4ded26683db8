/*
 * Base for a start-level booster button. On enable it computes a state: Locked until the booster's
 * unlock tutorial is complete, then Active if it is selected and has stock, Inactive if it only
 * has stock, and Empty otherwise. The indicators, counter text, icon alpha and interactability
 * follow that state. Subclasses supply where amount and selection are stored, plus the store
 * products and display keys. A tap toggles the selection while there is stock, or opens the
 * purchase popup when empty. After a purchase the booster is selected if any are owned.
 */
using System.Collections.Generic;
using Mediators.Tutorial;
using Purchasing;
using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;

public abstract class StartLevelBooster : MonoBehaviour
{
    public GameObject counterInd;
    public GameObject addInd;
    public GameObject selectedInd;

    public Text counterText;
    public Button button;

    public Image icon;

    /// <summary>
    /// Chooses which unlock tutorial gates this button; it is set in the Inspector, not derived
    /// from the subclass.
    /// </summary>
    [SerializeField] private BoosterUiType _type;

    private ButtonState _state;

    public GameObject unlockedIcon;
    public GameObject lockedIcon;

    protected abstract int BoosterAmount { get; set; }
    protected abstract bool IsSelected { get; set; }
    protected abstract List<StoreProduct> Products { get; }
    protected abstract string IconResource { get; }
    protected abstract string BoosterNameTag { get; }
    protected abstract string BoosterDescriptionTag { get; }

    private void OnEnable()
    {
        SetButtonState();
    }

    private void SetButtonState()
    {
        _state = GetButtonState();
        SetButtonState(_state);
    }

    private int GetButtonTutorialIndex()
    {
        switch (_type)
        {
            case BoosterUiType.Firework:
                return TutorialData.UN_FIREWORK;

            case BoosterUiType.Matchbox:
                return TutorialData.UN_MATCHBOX;

            case BoosterUiType.Pot:
                return TutorialData.UN_POT;

            case BoosterUiType.Multi:
                return TutorialData.UN_MULTI;

            // Unlisted values fall back to the firework tutorial.
            default:
                return TutorialData.UN_FIREWORK;
        }
    }

    private ButtonState GetButtonState()
    {
        bool unlocked = TutorialMediator.IsNonLinTuteComplete(GetButtonTutorialIndex());
        if (!unlocked)
            return ButtonState.Locked;

        // A selection with zero stock yields Empty, so the selected indicator never shows without
        // boosters.
        if (IsSelected && BoosterAmount > 0)
            return ButtonState.Active;
        if (BoosterAmount > 0)
            return ButtonState.Inactive;

        return ButtonState.Empty;
    }

    private void SetButtonState(ButtonState state)
    {
        // The counter depends on stock, not on state, so a Locked button with stock still shows
        // its count.
        bool hasBooster = BoosterAmount > 0;
        bool isLocked = state == ButtonState.Locked;

        counterInd.SetActive(hasBooster);
        addInd.SetActive(state == ButtonState.Empty);
        selectedInd.SetActive(state == ButtonState.Active);

        button.interactable = !isLocked;
        // Locked icons are drawn at 44% alpha.
        icon.color = isLocked ? new Color(1, 1, 1, 0.44f) : Color.white;

        lockedIcon.SetActive(isLocked);

        if (!hasBooster)
            return;

        counterText.text = BoosterAmount.ToString();
    }

    //UI CALL
    public void HitButton()
    {
        AudioController.Instance.PlaySound("UI_Pop");

        // Uses the state cached at the last refresh; a Locked tap only plays the sound.
        if (_state == ButtonState.Active || _state == ButtonState.Inactive)
        {
            IsSelected = !IsSelected;
            SetButtonState();
        }

        // Checked after the toggle's refresh, but a toggle cannot produce Empty because both
        // toggled states had stock.
        if (_state == ButtonState.Empty)
        {
            OpenProducts();
        }
    }

    //UI CALL
    public void OpenProducts()
    {
        Sprite icon = Resources.Load<Sprite>(IconResource);
        var popup = new BoosterPurchasePopup(icon, BoosterNameTag, BoosterDescriptionTag, Products, OnPurchased);
        UserInterface.System.PopupMachine.Spawn(popup, true);
    }

    private void OnPurchased()
    {
        IsSelected = BoosterAmount > 0;
        SetButtonState();
    }

    private enum ButtonState
    {
        Active,
        Inactive,
        Empty,
        Locked
    }

    private enum BoosterUiType
    {
        Firework,
        Matchbox,
        Pot,
        Multi,
    }
}
