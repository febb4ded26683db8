using System;
using System.Collections.Generic;
using Purchasing;
using UnityEngine;
using UserInterface.System;

/// <summary>
/// Popup that lists purchasable bundles of booster.
/// </summary>
public class BoosterPurchasePopup : Popup
{
    #region Initialisation

    /// <summary>
    /// Creates the popup.
    /// </summary>
    public BoosterPurchasePopup(Sprite icon, string nameTag, string descriptionTag, List<StoreProduct> products, Action refreshAction)
    {
        // Values are only stored; BoosterPurchaseControl reads them in BeginPopup.
        Icon = icon;
        NameTag = nameTag;
        DescriptionTag = descriptionTag;
        // The list is kept by reference, and null entries in it are skipped when slides are
        // spawned.
        Products = products;

        // May be null; Close only invokes it when set.
        RefreshStateAction = refreshAction;
    }

    #endregion

    #region Popup Overrides

    protected override string UiToLoad
    {
        get { return "UI_BoosterPurchase"; }
    }

    #endregion

    #region Properties

    /// <summary>
    /// The icon used to represent the booster product.
    /// </summary>
    public Sprite Icon { get; private set; }

    /// <summary>
    /// The tag representing the name of the booster.
    /// </summary>
    public string NameTag { get; private set; }

    /// <summary>
    /// The tag representing a description of the booster.
    /// </summary>
    public string DescriptionTag { get; private set; }

    /// <summary>
    /// The avaliable booster products.
    /// </summary>
    public List<StoreProduct> Products { get; private set; }

    /// <summary>
    /// The delegate invoked to refresh state when the popup closes.
    /// </summary>
    public Action RefreshStateAction { get; private set; }

    #endregion
}
