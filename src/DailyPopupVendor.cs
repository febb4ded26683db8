#region Using Directives

using System.Collections.Generic;
using UserInterface.System;
using LANTAVAN.Server;
using LANTAVAN.Utilities;
using UnityEngine;

using BraleTix.Net;
using System;

#endregion

public class DailyPopupVendor
{
    private static List<DailyPopupTracker> _dailyPopups = null;
    private static List<DailyPopupTracker> DailyPopups
    {
        get
        {
            if (_dailyPopups == null)
                LoadDailyPopups();

            return _dailyPopups;
        }
    }

    /// <summary>
    /// Intialize the list of daily popups, and import last revealed times from disk.
    /// </summary>
    private static void LoadDailyPopups()
    {
        // List of all possible daily popups
        _dailyPopups = new List<DailyPopupTracker>()
        {
            new SendLivesTracker(),
            new SendMovesTracker(),
            new InviteFriendsTracker()
        };

        // Read last revealed times from disk, if any
        if (FileIO.FileExists("DailyPopups"))
        {
            // Save format is one reveal time per tracker in list order, so reordering the trackers
            // above would mismatch stored times.
            byte[] saveBytes = FileIO.ReadFromDisk<byte[]>("DailyPopups");
            saveBytes = Obfuscator.DeObfuscate(saveBytes);
            SetLastRevealTimes(FileIO.Deserialize<List<DateTime>>(saveBytes));
        }
    }

    public static Popup GetDailyPopup()
    {
        // If this is the first run of the app (in years), reveal the invite friends popup.
        bool firstRun = (PlayerPrefs.GetInt("showDailyBefore") == 0);
        // An unset preference reads as 0, so this counts as first run until the flag is written.
        if (firstRun)
            PlayerPrefs.SetInt("showDailyBefore", 1);

        // For each possible popup, first see if it's time to show it
        List<DailyPopupTracker> popups = new List<DailyPopupTracker>();
        // On first run only trackers opting in via CanShowFirstRun are offered; none of the shown
        // trackers opt in, so first run yields no popup.
        for (int i = 0; i < DailyPopups.Count; i++)
        {
            if(firstRun && DailyPopups[i].CanShowFirstRun())
                popups.Add(DailyPopups[i]);
            else if(!firstRun && DailyPopups[i].CanShow())
                popups.Add(DailyPopups[i]);
        }

        // If there are no possible popups, move on
        if (popups.Count == 0)
            return null;

        // Pick one at random
        int pick = UnityEngine.Random.Range(0, popups.Count);

        // Set the popup as shown
        UpdatePopupShown(popups[pick]);

        // The reveal is recorded and saved before the popup is created, so it counts as shown even
        // if it is never displayed.
        return popups[pick].CreatePopup();
    }

    private static void UpdatePopupShown(DailyPopupTracker popup)
    {
        // Set its last reveal time
        popup.SetLastReveal();

        // Write the changes to disk
        byte[] saveBytes = FileIO.SerializeToBytes(GetLastRevealTimes());
        saveBytes = Obfuscator.Obfuscate(saveBytes);
        FileIO.WriteToDisk(saveBytes, "DailyPopups");
    }

    private static List<DateTime> GetLastRevealTimes()
    {
        List<DateTime> revealTimes = new List<DateTime>();
        for (int i = 0; i < DailyPopups.Count; i++)
        {
            revealTimes.Add(DailyPopups[i].lastReveal);
        }
        return revealTimes;
    }

    private static void SetLastRevealTimes(List<DateTime> revealTimes)
    {
        if (revealTimes == null)
            return;

        // Assumes the saved list is no longer than the tracker list; more saved entries would
        // index past the end.
        for (int i = 0; i < revealTimes.Count; i++)
        {
            DailyPopups[i].lastReveal = revealTimes[i];
        }
    }
}
