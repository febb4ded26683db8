#region Using Directives

using BraleTix.Net;
using System;
using UserInterface;
using UserInterface.System;

#endregion

#region Abstract Implementation

/// <summary>
/// Tracks one social popup type and when it was last revealed, measured in server time.
/// </summary>
public abstract class DailyPopupTracker
{
    /// <summary>
    /// The name of the daily popup
    /// </summary>
    public virtual string Name { get; private set; }
    
    /// <summary>
    /// To refresh, this amount of time needs to elapse
    /// </summary>
    public virtual TimeSpan RefreshRate { get; private set; }

    /// <summary>
    /// When this last triggered
    /// </summary>
    public DateTime lastReveal = default(DateTime);

    /// <summary>
    /// Has the required time elapsed since the last time we showed this popup.
    /// </summary>
    public virtual bool CanShow()
    {
        // A default reveal time of DateTime.MinValue makes a never-shown popup immediately
        // eligible; the comparison is strict, so exactly 24 hours is not enough.
        return NetManager.Instance.ServerTimeNow - lastReveal > RefreshRate;
    }

    /// <summary>
    /// Check on first run, whether to show this tracked popup in-place of a standard one.
    /// </summary>
    public virtual bool CanShowFirstRun()
    { 
        return false;
    }

    /// <summary>
    /// Set me as shown.
    /// </summary>
    public void SetLastReveal()
    {
        lastReveal = NetManager.Instance.ServerTimeNow;
    }

    /// <summary>
    /// Return the actual popup.
    /// </summary>
    public abstract Popup CreatePopup();
}

#endregion

#region Implemented Daily Popups

public class SendLivesTracker : DailyPopupTracker
{
    public override TimeSpan RefreshRate
    {
        get { return new TimeSpan(24, 0, 0); }
    }

    public override string Name
    {
        get { return "SendLives"; }
    }

    public override Popup CreatePopup()
    {
        return new SendLifePopup();
    }
}

public class SendMovesTracker : DailyPopupTracker
{
    public override TimeSpan RefreshRate
    {
        get { return new TimeSpan(24, 0, 0); }
    }

    public override string Name
    {
        get { return "SendMoves"; }
    }

    public override Popup CreatePopup()
    {
        return new SendMovesPopup();
    }
}

public class InviteFriendsTracker : DailyPopupTracker
{
    public override TimeSpan RefreshRate
    {
        get { return new TimeSpan(24, 0, 0); }
    }

    public override string Name
    {
        get { return "InviteFriends"; }
    }

    public override bool CanShow()
    {
        // Besides the 24-hour wait, this one also requires a social login.
        return base.CanShow() && SocialModule.SocialMediator.LoggedInToFenreNix();
    }

    public override Popup CreatePopup()
    {
        return new InviteFriendsPopup();
    }
}

#endregion
