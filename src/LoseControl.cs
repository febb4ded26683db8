/*
 * Builds the popup shown when a level is lost or quit: a title and two objective rows, plus,
 * outside quit mode, a counter of what remains and a priced offer from LoseOfferProduct.
 * BeginPopup reads its flags from LosePopup, falling back to false and attempt 0 when there is
 * none, and fills everything once. TapBuyMore buys the offer and on success closes without losing
 * the level. TapGiveUp and Escape close and report the loss to MatchMediator.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LANTAVAN.Localization;
using Purchasing;
using LANTAVAN.Utilities;

public class LoseControl : AnimatedPopupControl
{
    /// <summary>
    /// Offsets in local-position units: the first counter icon sits START_INTERVAL to the right of
    /// the counter text, and each next icon sits ICON_INTERVAL further.
    /// </summary>
    private const int START_INTERVAL = 62;
    private const int ICON_INTERVAL = 88;
    /// <summary>
    /// Prefix placed before each remaining count in the counter text.
    /// </summary>
    private const string X_INTERVAL = "       x";

    [SerializeField]
    private Text _titleText;
    [SerializeField]
    private LoseObjective[] _objectives;
    [SerializeField]
    private Text _costText;
    [SerializeField]
    private GameObject _purchaseBtn;
    [SerializeField]
    private GameObject _continue;
    [SerializeField]
    private GameObject _standardContainer;
    [SerializeField]
    private GameObject _quitContainer;
    [SerializeField]
    private GameObject _closeButton;
    [SerializeField]
    private RectTransform _iconParent;
    [SerializeField]
    private Text _counterText;
    [SerializeField]
    private Image _counterIcon;

    /// <summary>
    /// Offer built from the attempt number; it may be null, in which case no counter, icons or
    /// price are filled.
    /// </summary>
    private LoseOfferProduct _loseOfferProduct;

    public override void BeginPopup()
    {
        base.BeginPopup();
        LosePopup losePopup = GetPopup<LosePopup>();
        bool isFromQuit = losePopup != null ? losePopup.IsFromQuit : false;
        bool isFromBurner = losePopup != null ? losePopup.IsFromBurner : false;
        _loseOfferProduct = LoseOfferProduct.CreateProduct(losePopup != null ? losePopup.Attempt : 0);
        _continue.SetActive(false);
        if (!isFromQuit)
        {
            // Standard mode shows the regular container and close button; quit mode swaps in the
            // quit container and hides the close button.
            _standardContainer.SetActive(true);
            _quitContainer.SetActive(false);
            _closeButton.SetActive(true);
            // A burner loss overrides the limitation-based title.
            if (isFromBurner)
            {
                _titleText.text = LocalizationMediator.Localize("loseBurner");
            }
            else
            {
                switch (MatchMediator.CurrentProfile.limitation)
                {
                    case Limitation.Moves:
                        _titleText.text = LocalizationMediator.Localize("loseMoves");
                        break;
                    case Limitation.Time:
                        _titleText.text = LocalizationMediator.Localize("loseTime");
                        break;
                    // Any other limitation gets the moves title.
                    default:
                        _titleText.text = LocalizationMediator.Localize("loseMoves");
                        break;
                }
            }
        }
        else
        {
            _standardContainer.SetActive(false);
            _quitContainer.SetActive(true);
            _closeButton.SetActive(false);
            _titleText.text = LocalizationMediator.Localize("loseQuitTitle");
        }
        FieldTarget target = MatchMediator.CurrentProfile.target;
        int score = SessionAssistant.main.score;
        // First-star check. Example: firstStarScore 1000 and score 800 give a cross with the text
        // for 1000; score 1200 gives a tick with the text for 1200.
        bool starScoreReached = MatchMediator.CurrentProfile.firstStarScore <= score;
        if (isFromBurner)
        {
            // A burner loss always shows this row as failed.
            _objectives[0].ShowInfo(false, LocalizationMediator.Localize("loseBurnObj"));
        }
        else
        {
            _objectives[0].ShowInfo(starScoreReached,
                                    MatchMediator.GetLoseObjectiveText(FieldTarget.Score, starScoreReached ? score : MatchMediator.CurrentProfile.firstStarScore));
        }
        // For score targets the first row already covers the score, so the second row is hidden.
        if (target == FieldTarget.Score || target == FieldTarget.TutorialScore)
        {
            _objectives[1].gameObject.SetActive(false);
        }
        else
        {
            _objectives[1].ShowInfo(SessionAssistant.main.reachedTheTarget, MatchMediator.GetLoseObjectiveText(target, 0));
            _objectives[1].gameObject.SetActive(true);
        }
        // Cleared first so that quit mode, or a missing offer, leaves the counter blank.
        _counterText.text = string.Empty;
        if (!isFromQuit && _loseOfferProduct != null)
        {
            SetCounterText();
            SetIcons();
            _costText.text = _loseOfferProduct.Price(Currency.Premium).ToString();
        }
    }

    private void SetCounterText()
    {
        string targetCounterText = string.Empty;
        int iconCloneIndex = 0;
        // Each target type appends every remaining count as X_INTERVAL plus the number into the
        // localized "loseCounter" format and places a matching icon; unlisted targets leave the
        // text empty.
        switch (MatchMediator.CurrentProfile.target)
        {
            case FieldTarget.Score:
                // Score shows the points still needed, target minus current counter, and has no
                // icon.
                targetCounterText = string.Format(LocalizationMediator.Localize("loseInfoScore"),
                                                  MatchMediator.CurrentProfile.targetScoreCounter -
                                                      MatchMediator.CurrentProfile.currentScoreCounter);
                _counterText.text = string.Format(LocalizationMediator.Localize("loseCounter"), targetCounterText);
                break;
            case FieldTarget.Jelly:
                targetCounterText += X_INTERVAL + MatchMediator.CurrentProfile.jellyCounter;
                _counterText.text = string.Format(LocalizationMediator.Localize("loseCounter"), targetCounterText);
                SetIconClone(iconCloneIndex, MatchMediator.CurrentProfile.jellyIcon.sprite);

                break;
            case FieldTarget.Block:
                targetCounterText += X_INTERVAL + MatchMediator.CurrentProfile.blockCounter;
                _counterText.text = string.Format(LocalizationMediator.Localize("loseCounter"), targetCounterText);
                SetIconClone(iconCloneIndex, MatchMediator.CurrentProfile.blockIcon.sprite);

                break;
            case FieldTarget.Color:
                // The text pass and the icon pass use the same greater-than-zero filter, so the
                // nth count in the text and the nth icon belong together. For example, counters 0,
                // 5, 3 give two entries, with icons at index 0 and 1 using the sprites for entries
                // 1 and 2.
                for (int i = 0; i < MatchMediator.CurrentProfile.colorTargetCounters.Length; i++)
                {
                    if (MatchMediator.CurrentProfile.colorTargetCounters[i] > 0)
                    {
                        targetCounterText += X_INTERVAL + MatchMediator.CurrentProfile.colorTargetCounters[i];
                    }
                }
                _counterText.text = string.Format(LocalizationMediator.Localize("loseCounter"), targetCounterText);
                for (int i = 0; i < MatchMediator.CurrentProfile.colorTargetCounters.Length; i++)
                {
                    if (MatchMediator.CurrentProfile.colorTargetCounters[i] > 0)
                    {
                        SetIconClone(iconCloneIndex, MatchMediator.CurrentProfile.colorTargetIcons[i].sprite);
                        iconCloneIndex++;
                    }
                }
                break;
            case FieldTarget.SugarDrop:
                for (int i = 0; i < MatchMediator.CurrentProfile.sugarCounters.Length; i++)
                {
                    if (MatchMediator.CurrentProfile.sugarCounters[i] > 0)
                    {
                        targetCounterText += X_INTERVAL + MatchMediator.CurrentProfile.sugarCounters[i];
                    }
                }
                _counterText.text = string.Format(LocalizationMediator.Localize("loseCounter"), targetCounterText);
                for (int i = 0; i < MatchMediator.CurrentProfile.sugarCounters.Length; i++)
                {
                    if (MatchMediator.CurrentProfile.sugarCounters[i] > 0)
                    {
                        SetIconClone(iconCloneIndex, MatchMediator.CurrentProfile.sugarIcons[i].sprite);
                        iconCloneIndex++;
                    }
                }
                break;
            case FieldTarget.BombFire:
                for (int i = 0; i < MatchMediator.CurrentProfile.bombFireTargetCounters.Length; i++)
                {
                    if (MatchMediator.CurrentProfile.bombFireTargetCounters[i] > 0)
                    {
                        targetCounterText += X_INTERVAL + MatchMediator.CurrentProfile.bombFireTargetCounters[i];
                    }
                }
                _counterText.text = string.Format(LocalizationMediator.Localize("loseCounter"), targetCounterText);
                for (int i = 0; i < MatchMediator.CurrentProfile.bombFireTargetCounters.Length; i++)
                {
                    if (MatchMediator.CurrentProfile.bombFireTargetCounters[i] > 0)
                    {
                        SetIconClone(iconCloneIndex, MatchMediator.CurrentProfile.bombFireTargetIcons[i].sprite);
                        iconCloneIndex++;
                    }
                }
                break;
            default:
                break;
        }
    }

    private void SetIconClone(int iconIndex, Sprite iconSprite)
    {
        Image iconImage;
        // Index 0 reuses the template image itself; later indices clone it into the same parent.
        if (iconIndex > 0)
        {
            iconImage = Instantiate(_counterIcon);
        }
        else
        {
            iconImage = _counterIcon;
        }
        iconImage.gameObject.SetActive(true);
        iconImage.transform.parent = _counterIcon.transform.parent;
        iconImage.transform.localScale = Vector3.one;
        // Example: index 2 sits at counter text x + 62 + 2 × 88 = x + 238, at the template's y and
        // z.
        iconImage.transform.localPosition = new Vector3(_counterText.transform.localPosition.x + START_INTERVAL + iconIndex * ICON_INTERVAL,
                                                        _counterIcon.transform.localPosition.y, _counterIcon.transform.localPosition.z);
        iconImage.sprite = iconSprite;
    }

    private void SetIcons()
    {
        List<GameObject> iconSet = _loseOfferProduct.GetIconSet();
        for (int i = 0; i < iconSet.Count; i++)
        {
            GameObject icon = Instantiate(iconSet[i]);
            RectTransform rect = icon.transform as RectTransform;
            // Passing false keeps each icon's own layout values relative to _iconParent instead of
            // its world position.
            rect.SetParent(_iconParent, false);
        }
    }

    public void TapBuyMore()
    {
        LosePopup losePopup = GetPopup<LosePopup>();
        bool isFromQuit = losePopup != null ? losePopup.IsFromQuit : false;
        // No purchase is made from quit mode.
        if (isFromQuit)
        {
            return;
        }
        Store.Purchase(_loseOfferProduct, (result, receipt) =>
        {
            // Both outcomes show the result popup; only success reloads the field music and
            // closes, without calling MatchMediator.LoseLevel.
            if (result == PurchaseResult.Succeeded)
            {
                ProductList.PurchaseResultPopup(result, receipt);
                SoundPackageLoader.Instance.ReloadFieldMusic();
                Close();
            }
            else
            {
                ProductList.PurchaseResultPopup(result, receipt);
            }
        });
    }

    public void TapGiveUp()
    {
        LosePopup losePopup = GetPopup<LosePopup>();
        bool isFromQuit = losePopup != null ? losePopup.IsFromQuit : false;
        bool isFromBurner = losePopup != null ? losePopup.IsFromBurner : false;
        // The flags are read again from the popup and passed to LoseLevel after closing.
        Close();
        MatchMediator.LoseLevel(isFromQuit, isFromBurner);
    }

    public void Continue()
    {
        Close();
    }

    public override void Escape()
    {
        // Escape counts as giving up, with the same flags.
        TapGiveUp();
    }

    private enum BoosterIconType
    {
        Moves,
        Time,
        Burners
    }
}
