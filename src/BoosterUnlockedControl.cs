/*
 * Fills in the booster-unlocked popup from the booster name stored in BoosterUnlockedPopup.
 * Resource and localization keys are built by prefixing that name: for a booster "X", the sprite
 * is "BoosterX", the name key is "boosterX" and the description key is "boosterXDesc". The
 * description text is optional in the prefab, and the unlock sound plays last.
 */
using LANTAVAN.Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Control for the booster unlocked popup.
/// </summary>
public class BoosterUnlockedControl : AnimatedPopupControl
{
    #region Editor

    [SerializeField]
    Image _boosterImg;

    [SerializeField]
    Text _boosterName;

    [SerializeField]
    Text _boosterDesc;

    #endregion

    #region Processes

    /// <summary>
    /// Called when the popup is initialised.
    /// </summary>
    public override void BeginPopup()
    {
        base.BeginPopup();

        // The popup object is used without a null check, so this control expects to be opened from
        // a BoosterUnlockedPopup.
        BoosterUnlockedPopup pop = GetPopup<BoosterUnlockedPopup>();

        _boosterImg.sprite = Resources.Load<Sprite>("Booster" + pop.Booster);
        _boosterName.text = LocalizationMediator.Localize("booster" + pop.Booster);

        if (_boosterDesc != null)
        {
            _boosterDesc.text = LocalizationMediator.Localize("booster" + pop.Booster + "Desc");
        }

        AudioController.Instance.PlaySound("NewBoosterUnlocked");
    }

    #endregion
}
