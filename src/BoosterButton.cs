/*
 * Base for buttons that spend one stored booster per tap: Tap decrements Amount, runs the
 * subclass's PerformAffect, refreshes the indicators and logs analytics, or opens a purchase popup
 * when none remain, whose callback OnPurchased spends one immediately if stock arrived.
 */
using System.Collections.Generic;
using UnityEngine;
using Purchasing;
using UnityEngine.UI;
using UserInterface.System;

public abstract class BoosterButton : MonoBehaviour
{
    public Text amountIndicator;
    public GameObject addIndicator, numericalIndicator;

    protected abstract List<StoreProduct> Products { get; }
    protected abstract string IconResource { get; }
    protected abstract string BoosterNameTag { get; }
    protected abstract string BoosterDescriptionTag { get; }
    protected abstract int Amount { get; set; }

    protected abstract void PerformAffect();

    void Start()
    {
        SetIndicator();
    }

    void SetIndicator()
    {
        // Zero or negative stock shows the add indicator; the count text updates only while
        // positive.
        var usable = Amount > 0;
        addIndicator.SetActive(!usable);
        numericalIndicator.SetActive(usable);
        if (usable) amountIndicator.text = Amount.ToString();
    }

    void OnPurchased()
    {
        // With Amount still zero, only the indicators refresh, so no second popup opens.
        if (Amount > 0)
        {
            Tap();
        }
        else
        {
            SetIndicator();
        }
    }

    public void Tap()
    {
        // After game over a tap does nothing, not even open the popup.
        if (SessionAssistant.main.IsGameOver) return;

        if (Amount > 0)
        {
            Amount--;
            PerformAffect();
            SetIndicator();

            AnalyticsMediator.UsedPowerupIndicator();
            AnalyticsMediator.FireEvent("Powerup:Used" + BoosterNameTag);
        }
        else PurchaseMorePopups();
    }

    protected virtual void PurchaseMorePopups()
    {
        Sprite sprite = Resources.Load<Sprite>(IconResource);
        BoosterPurchasePopup popup = new BoosterPurchasePopup(sprite, BoosterNameTag, BoosterDescriptionTag, Products, OnPurchased);
        PopupMachine.Spawn(popup, true);
    }
}
