/*
 * Holds analytics state as public mutable fields with no logic; each "Sent" flag starts false.
 */
using System;

class AnalyticStorage
{
    public bool firstRun = true;
    public int socialLevel = -1;
    public int spentPremiumCurrency = 0;
    public string currencyCode = string.Empty;
    public bool restaurantIndicatorSent = false;
    public bool powerupIndicatorSent = false;
    public bool retriedPuzzleIndicatorSent = false;

    public bool openedStoreIndicatorSent = false;
    public bool completedCelebTuteIndicatorSent = false;

    public bool purchasedBefore = false;
    /// <summary>
    /// Unassigned, this is DateTime's default, DateTime.MinValue.
    /// </summary>
    public DateTime installDate;
}
