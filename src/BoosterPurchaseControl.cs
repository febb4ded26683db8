/*
 * Drives the booster purchase popup. BeginPopup reads a BoosterPurchasePopup, fills in the
 * localized title, the description and the icon, and spawns one BoosterPurchaseSlide per product.
 * It also forces the currency bar visible with diamonds sorted on top. Each slide gets a reference
 * back to this control, so a successful purchase can call SetState to swap the product list for a
 * result slide. Close restores the currency bar's earlier visibility and sorting, then runs the
 * refresh delegate the caller passed in.
 */
using System;
using System.Collections.Generic;
using Purchasing;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.Overlays;
using UserInterface.System;

/// <summary>
/// Control for the booster purchase popup.
/// </summary>
public class BoosterPurchaseControl : AnimatedPopupControl
{
    #region Enums

    /// <summary>
    /// The different states the popup can be in.
    /// </summary>
    public enum SlideState
    {
        /// <summary>
        /// Shows the product slides; the three result slides are hidden.
        /// </summary>
        Purchase,

        Success,

        Failed,

        Cancelled
    }

    #endregion

    #region Editor

    [SerializeField]
    private Text _titleText;

    [SerializeField]
    private Text _descriptionText;

    [SerializeField]
    private Image _boosterIcon;

    [SerializeField]
    private Transform _slideParent;

    [SerializeField]
    private BoosterPurchaseSlide _slideResource;

    [SerializeField]
    private GameObject _successSlide;

    [SerializeField]
    private GameObject _failedSlide;

    [SerializeField]
    private GameObject _cancelledSlide;

    #endregion

    #region Processes

    /// <summary>
    /// Called when the popup is displayed.
    /// </summary>
    public override void BeginPopup()
    {
        base.BeginPopup();

        // The base call runs first; if the popup data is missing, the text, icon, slides and
        // currency bar are left untouched.
        BoosterPurchasePopup popupObj = GetPopup<BoosterPurchasePopup>();
        if (popupObj == null)
        {
            Debug.LogError("Could not find popup object for booster purchase popup!");
            return;
        }

        _titleText.text = LANTAVAN.Localization.LocalizationMediator.Localize(popupObj.NameTag);
        _descriptionText.text = LANTAVAN.Localization.LocalizationMediator.Localize(popupObj.DescriptionTag);
        _boosterIcon.sprite = popupObj.Icon;

        // Kept so that Close can invoke it after the popup data is no longer being read.
        _refreshAction = popupObj.RefreshStateAction;

        SpawnProducts(popupObj.Products, popupObj.Icon);

        // The visibility is saved before forcing the bar on, so Close can put it back. For
        // example, a bar that was hidden before opening is hidden again on close.
        _currencyBarState = CurrencyBar.Instance.IsShown();
        CurrencyBar.Instance.Show(true);
        CurrencyBar.Instance.OverrideSorting(CurrencyBar.DisplayType.Diamonds, true);
    }

    /// <summary>
    /// Spawns the available booster products.
    /// </summary>
    private void SpawnProducts(List<StoreProduct> products, Sprite icon)
    {
        // Resets to the purchase view first, so a reopened popup never starts on an old result
        // slide.
        SetState(SlideState.Purchase);

        // Created on first use with room for the current product count; later calls reuse the same
        // list.
        if (_currentSlides == null)
        {
            _currentSlides = new List<BoosterPurchaseSlide>(products.Count);
        }

        // Slides left from an earlier BeginPopup on this instance are destroyed first, so products
        // are not listed twice.
        if (_currentSlides.Count > 0)
        {
            for (int index = 0; index < _currentSlides.Count; index++)
            {
                Destroy(_currentSlides[index].gameObject);
            }

            _currentSlides.Clear();
        }

        for (int index = 0; index < products.Count; index++)
        {
            // Null products and prefabs that fail to instantiate are skipped, so the slide list
            // can be shorter than the product list.
            if (products[index] == null)
            {
                continue;
            }

            BoosterPurchaseSlide newSlide = BoosterPurchaseSlide.Spawn(_slideResource, _slideParent, products[index], icon, this);
            if (newSlide == null)
            {
                continue;
            }

            _currentSlides.Add(newSlide);
        }
    }

    /// <summary>
    /// Closes the popup.
    /// </summary>
    public override void Close()
    {
        // The bar is restored only after the base close, and the refresh delegate runs last.
        base.Close();

        CurrencyBar.Instance.Show(_currencyBarState);
        CurrencyBar.Instance.OverrideSorting(CurrencyBar.DisplayType.Diamonds, false);

        if (_refreshAction != null)
        {
            _refreshAction();
        }
    }

    /// <summary>
    /// Sets the slide into the desired state.
    /// </summary>
    public void SetState(SlideState state)
    {
        // Each case turns on exactly one of the product parent and the three result slides. An
        // enum value with no case changes nothing.
        switch (state)
        {
            case SlideState.Purchase:
            {
                _slideParent.gameObject.SetActive(true);

                _successSlide.SetActive(false);
                _failedSlide.SetActive(false);
                _cancelledSlide.SetActive(false);
                break;
            }
            // Reached from a slide's purchase callback. The purchase sound plays here, not in the
            // slide.
            case SlideState.Success:
            {
                AudioController.Instance.PlayRandomFromGroup("PurchaseGroup");
                
                _slideParent.gameObject.SetActive(false);

                _successSlide.SetActive(true);
                _failedSlide.SetActive(false);
                _cancelledSlide.SetActive(false);
                    
                BoosterPurchasePopup popupObj = GetPopup<BoosterPurchasePopup>();
                // Only a popup whose name tag is exactly "boosterMoreMoves" also calls
                // SessionAssistant.main.AddExtra(); every other booster only shows the success
                // slide.
                if (popupObj != null && popupObj.NameTag == "boosterMoreMoves")
                {
                    SessionAssistant.main.AddExtra();
                }   
                break;
            }
            case SlideState.Failed:
            {
                _slideParent.gameObject.SetActive(false);

                _successSlide.SetActive(false);
                _failedSlide.SetActive(true);
                _cancelledSlide.SetActive(false);
                break;
            }
            case SlideState.Cancelled:
            {
                _slideParent.gameObject.SetActive(false);

                _successSlide.SetActive(false);
                _failedSlide.SetActive(false);
                _cancelledSlide.SetActive(true);
                break;
            }
        }
    }

    #endregion

    #region Variables

    /// <summary>
    /// Null until the first SpawnProducts call; it holds the slides spawned for the current popup.
    /// </summary>
    private List<BoosterPurchaseSlide> _currentSlides;

    private Action _refreshAction;

    /// <summary>
    /// Whether the currency bar was shown before BeginPopup forced it on.
    /// </summary>
    private bool _currencyBarState;

    #endregion
}
