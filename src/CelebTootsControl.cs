using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

/// <summary>
/// Builds the celebrity requirements popup from a CelebTootPopup. Each seen requirement gets a
/// message panel, ticked when its target item is in the restaurant configuration or when the
/// celebrity is already unlocked. Each unseen requirement gets a greyed, locked panel. Close
/// triggers follow-up effects in the restaurant and a tutorial check before the base close.
/// </summary>
public class CelebTootsControl : AnimatedPopupControl
{
    #region UiControl

    /// <summary>
    /// Begins the popup.
    /// </summary>
    public override void BeginPopup()
    {
        CelebTootPopup pop = GetPopup<CelebTootPopup>();
        if (pop == null)
        {
            return;
        }

        Sprite avatar = LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<Sprite>("Patron_Celebrity_Icon_" + pop.CelebId);

        // Saved because Close decides from it whether to refresh the patrons and recentre the
        // camera.
        _unveilPopup = pop.UnveilPopup;

        _nameTxt.text = CelebrityHandler.GetCelebrityById(pop.CelebId).GetLocalName();
        for (int i = 0; i < pop.SeenReq.Count; i++)
        {
            string message = FeedMessageInformation.GetToot(pop.SeenReq[i].tootId).Message;
            bool tickOff = (IsItemEquipped(pop.SeenReq[i].targetItem));

            // Once the celebrity is unlocked, every seen requirement is ticked, whatever is
            // equipped.
            if (CelebrityHandler.CheckCelebrityUnlocked((CelebrityHandler.GetCelebrityById(pop.CelebId).id)))
            {
                tickOff = true;
            }

            TootPanel panel = Object.Instantiate(_tootPanel);
            panel.transform.SetParent(_tootParent, false);

            panel.Setup(avatar, message, tickOff);

            // Written on every pass, so the same buff text is set once per seen requirement. A
            // reward of 0.25 shows "+25%".
            _bonusBuffAmt.text = "+" +CelebrityHandler.GetCelebrityById(pop.CelebId).reward*100f+"%";

            // Drops the first four characters of the localized "productStandard" string.
            string productString =
                LANTAVAN.Localization.LocalizationMediator.Localize("productStandard")
                    .Substring(4, LANTAVAN.Localization.LocalizationMediator.Localize("productStandard").Length - 4);
            _bonusCoinTxt.text = productString;

            // Only the requirement at index toUnveil plays the completion sound and the tick
            // animation.
            if (pop.UnveilPopup && i == pop.toUnveil)
            {
                AudioController.Instance.PlaySound("CelebrityObjectiveComplete");
                panel.AnimateTick();
            }
        }

        for (int i = 0; i < pop.UnseenReq.Count; i++)
        {
            TootPanel panel = Object.Instantiate(_tootPanel);
            panel.transform.SetParent(_tootParent, false);
            panel.SetNotActive(avatar);
        }

        // The base call runs only after all panels exist.
        base.BeginPopup();
    }

    private bool IsItemEquipped(string targetItem)
    {
        return UserAssistant.User.GameState.RestaurantData.Configuration.Contains(targetItem);
    }

    public override void Close()
    {
        // The "celebWallBack" jiggle starts only while no celebrity is unlocked.
        if (CelebrityHandler.CelebsUnlocked.Count == 0)
        {
            GlobalJiggleTrigger.StartJiggle("celebWallBack");
        }
        // Requires an unveil popup and an existing PatronPlacement; RestaurantBuilder.Instance is
        // then used without its own null check.
        if (_unveilPopup && PatronPlacement.Instance != null)
        {
            PatronPlacement.Instance.RefreshPatrons();
            RestaurantBuilder.Instance.CenterOnTable();
        }

        Mediators.Tutorial.TutorialMediator.CheckForStep(Mediators.Tutorial.GamePosition.RestaurantFromCelebPopup);

        base.Close();
    }
    #endregion

    #region Editor
    [SerializeField] private Text _nameTxt;
    [SerializeField] private Text _visitCountTxt;
    [SerializeField] private Transform _tootParent;
    [SerializeField] private TootPanel _tootPanel;
    [SerializeField] private Text _bonusBuffAmt;
    [SerializeField] private Text _bonusCoinTxt;

    #endregion

    private bool _unveilPopup;
}
