/*
 * Tracks refreshes against server time. NeedsUpdate turns true once more than RefreshRate has
 * passed since SetRefreshed, and it starts true because LastCheck defaults to DateTime.MinValue,
 * which SetExpired also restores.
 */
using System;

public class RefreshMonitor
{
    public RefreshMonitor(TimeSpan refreshRate)
    {
        RefreshRate = refreshRate;
    }
    public DateTime LastCheck { get; private set; }
    public TimeSpan RefreshRate { get; private set; }

    public bool NeedsUpdate()
    {
        return BraleTix.Net.NetManager.Instance.ServerTimeUTC > (LastCheck + RefreshRate);
    }

    public void SetRefreshed()
    {
        LastCheck = BraleTix.Net.NetManager.Instance.ServerTimeUTC;
    }

    public void SetExpired()
    {
        LastCheck = new DateTime();
    }
}
