/*
 * Keeps analytics as log lines. Each Fire method writes one Debug.Log line, and a few calls also
 * change an AnalyticStorage record that lasts between runs. Save writes the record to disk right
 * after every change, so the file follows each update. The Storage property loads or creates the
 * record on first use. The first-run handling (the install date, the FirstRun event and clearing
 * firstRun) happens only in Init. The one-shot indicators keep their flags in the same record, and
 * those fields are passed by ref to FireIndicator.
 */
using System;
using LANTAVAN.Utilities;
using UnityEngine;

/// <summary>
/// Static analytics facade with the calls of IAnalytic. Every event is written to the log, and
/// what the game keeps between runs (first run, install date, currency code, spent premium
/// currency, the one-shot indicators) lives in AnalyticStorage, saved as the secure file
/// "AnalyticStorage".
/// </summary>
public static class AnalyticsMediator
{
    private const string _STORAGE_FILENAME = "AnalyticStorage";

    /// <summary>
    /// Null until the first Load. Load sets it back to null before reading again.
    /// </summary>
    private static AnalyticStorage _storage;

    public static bool Initialised { get; private set; }

    /// <summary>
    /// Loads on first use, so the record can be used before Init has run, and changes made then are
    /// saved.
    /// </summary>
    private static AnalyticStorage Storage
    {
        get
        {
            if (_storage == null)
            {
                Load();
            }
            return _storage;
        }
    }

    /// <summary>
    /// Reads the stored state; a missing or unreadable file starts a fresh one dated today.
    /// </summary>
    public static void Init()
    {
        // Always reads the file again, which replaces any record loaded earlier through Storage.
        Load();
        if (Storage.firstRun)
        {
            // Set only on a first run, in UTC. SetupDimensions measures days since install from
            // this value.
            Storage.installDate = DateTime.UtcNow;
            Log("Analytics: Init (first run)");
            FireEvent("General:FirstRun");
            // Cleared and saved straight away, so a stored record raises General:FirstRun only
            // once.
            Storage.firstRun = false;
            Save();
        }
        else
        {
            Log("Analytics: Init, installed " + Storage.installDate.ToString("u"));
        }
        Initialised = true;
    }

    private static void Load()
    {
        // Cleared first so that a failed read ends with a new record rather than the previous one.
        _storage = null;
        try
        {
            if (FileIO.FileExists(_STORAGE_FILENAME, string.Empty))
            {
                byte[] data = FileIO.ReadFromDisk<byte[]>(_STORAGE_FILENAME, string.Empty);
                _storage = FileIO.Deserialize<AnalyticStorage>(Obfuscator.DeObfuscate(data));
            }
        }
        catch (Exception ex)
        {
            // A read failure only logs a warning. Init and the Storage getter go on with a new
            // record.
            Debug.LogWarning("AnalyticsMediator - Failed to read storage: " + ex.Message);
        }
        if (_storage == null)
        {
            _storage = new AnalyticStorage();
        }
    }

    private static void Save()
    {
        // Serializes the record, passes the bytes through the step that Load undoes, and writes
        // them under the same file name.
        FileIO.WriteToDisk(Obfuscator.Obfuscate(FileIO.SerializeToBytes(Storage)), _STORAGE_FILENAME, string.Empty);
    }

    private static void Log(string line)
    {
        Debug.Log(line);
    }

    #region Dimensions

    /// <summary>
    /// Called when boot has finished: records the player's level and restaurant as dimensions.
    /// </summary>
    public static void SetupDimensions()
    {
        int levels = Mediators.ProgressionMediator.GetCompletedLevels();
        // Records the number of completed levels in socialLevel and saves it before logging.
        Storage.socialLevel = levels;
        Save();
        // The cast truncates the day count: 36 hours after install logs 1.
        Log(string.Format("Analytics: Dimensions - levels completed {0}, days since install {1}, purchased before {2}",
            levels, (int)(DateTime.UtcNow - Storage.installDate).TotalDays, Storage.purchasedBefore));
        SetRestaurantDimension();
    }

    public static void SetRestaurantDimension()
    {
        Log(string.Format("Analytics: Dimension - restaurant size {0}, value {1}",
            LANTAVAN.Server.GameStateAssistant.RestaurantSize, LANTAVAN.Server.GameStateAssistant.RestaurantValue));
    }

    public static void SetCurrencyCode(string code)
    {
        // A null code is stored as an empty string. FirePurchaseEvent falls back to this stored
        // code.
        Storage.currencyCode = code ?? string.Empty;
        Save();
        Log("Analytics: CurrencyCode " + Storage.currencyCode);
    }

    #endregion

    #region Events

    public static void FireEvent(string eventName)
    {
        Log("Analytics: " + eventName);
    }

    public static void FireEvent(string eventName, float value)
    {
        Log(string.Format("Analytics: {0} = {1}", eventName, value));
    }

    public static void FireEvent(string eventName, string value)
    {
        // No separator is added: FireEvent("Shop:", "Open") logs "Analytics: Shop:Open".
        Log(string.Format("Analytics: {0}{1}", eventName, value));
    }

    public static void FireDiscreteEvent(string eventName, int value)
    {
        Log(string.Format("Analytics: {0} = {1}", eventName, value));
    }

    public static void FireLevelStart(int level)
    {
        // Level numbers come in zero-based and are logged one-based: level 0 logs "Level:Start 1".
        Log("Analytics: Level:Start " + (level + 1));
    }

    public static void FireLevelComplete(int level, int stars)
    {
        Log(string.Format("Analytics: Level:Complete {0} score {1}", level + 1, stars));
    }

    public static void FireLevelFailed(int level)
    {
        Log("Analytics: Level:Failed " + (level + 1));
    }

    /// <summary>
    /// The first replay of any level also sends the retried-puzzle indicator, once per install.
    /// </summary>
    public static void FireLevelReplayed(int level, int stars)
    {
        Log(string.Format("Analytics: Level:Replayed {0} score {1}", level + 1, stars));
        // The field is reached through the Storage record, so when FireIndicator sets the flag it
        // changes the stored record, and Save persists it.
        FireIndicator("RetriedPuzzle", ref Storage.retriedPuzzleIndicatorSent);
    }

    public static void ChefQuestComplete(int quest)
    {
        Log("Analytics: ChefQuest:Complete " + quest);
    }

    public static void FirePurchaseEvent(string product, string currencyCode, string receipt, string signature, string cost, string source, bool valid)
    {
        // Set and saved for every purchase event, including one where valid is false.
        Storage.purchasedBefore = true;
        Save();
        Log(string.Format("Analytics: Purchase {0} cost {1} {2} source {3} valid {4}",
            product, cost, string.IsNullOrEmpty(currencyCode) ? Storage.currencyCode : currencyCode, source, valid));
    }

    public static void FireSpentCurrency(string currency, int amount, string itemType, string itemId)
    {
        // Only premium spending is added to the total. The currency is matched by the enum's name
        // as a string.
        if (currency == Purchasing.Currency.Premium.ToString())
        {
            Storage.spentPremiumCurrency += amount;
            Save();
        }
        Log(string.Format("Analytics: Currency:Spent {0} {1} on {2} ({3})", amount, currency, itemType, itemId));
    }

    public static void FireReceivcedCurrency(string currency, int amount, string itemType, string itemId)
    {
        Log(string.Format("Analytics: Currency:Received {0} {1} from {2} ({3})", amount, currency, itemType, itemId));
    }

    public static void FireSocialLogin(string network, string userId)
    {
        Log(string.Format("Analytics: Social:Login {0} ({1})", network, userId));
    }

    public static void FireSocialInvite(string source)
    {
        Log("Analytics: Social:Invite " + source);
    }

    public static void FireSocialRequest(string requestType, string recipients)
    {
        Log(string.Format("Analytics: Social:Request {0} {1}", requestType, recipients));
    }

    #endregion

    #region Indicators

    public static void RestaurantInteractionIndicator(string item)
    {
        Log("Analytics: Restaurant:Interaction " + item);
        FireIndicator("RestaurantInteraction", ref Storage.restaurantIndicatorSent);
    }

    public static void UsedPowerupIndicator()
    {
        FireIndicator("UsedPowerup", ref Storage.powerupIndicatorSent);
    }

    /// <summary>
    /// An indicator is sent the first time only, and the flag is kept in storage.
    /// </summary>
    private static void FireIndicator(string id, ref bool sent)
    {
        // Once the flag is set, nothing is logged or saved again.
        if (sent)
        {
            return;
        }
        // The flag is set and saved before the log line, so a repeat call returns early.
        sent = true;
        Save();
        Log("Analytics: Indicator " + id);
    }

    #endregion
}
