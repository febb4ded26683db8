/*
 * Adjusts a booster help popup once it is shown. Only when the inspector flag marks it as the
 * pre-game variant does it read the BoosterHelpPopup data and switch the matchbox and firework
 * objects on or off. A missing popup object or an unassigned GameObject is skipped.
 */
using UnityEngine;

/// <summary>
/// Control for booster help popups.
/// </summary>
public class BoosterHelpControl : AnimatedPopupControl
{
    #region Editor

    [SerializeField]
    private bool _preGame;

    [SerializeField]
    private GameObject _matchbox;

    [SerializeField]
    private GameObject _firework;

    #endregion

    #region UiControl

    /// <summary>
    /// Called when the popup is displayed.
    /// </summary>
    public override void BeginPopup()
    {
        base.BeginPopup();

        // The in-game variant keeps the prefab's default layout, so nothing after the base call
        // runs for it.
        if (!_preGame)
        {
            return;
        }

        BoosterHelpPopup popupObj = GetPopup<BoosterHelpPopup>();
        if (popupObj == null)
        {
            return;
        }

        if (_matchbox != null)
        {
            _matchbox.SetActive(popupObj.ShowMatchbox);
        }

        if (_firework != null)
        {
            _firework.SetActive(popupObj.ShowFirework);
        }
    }

    #endregion
}
