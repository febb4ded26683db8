/*
 * Abstract base for popups that send a message to chosen friends. Subclasses give the texts and
 * art, the message type and the per-friend gating. FetchFriends loads the friend list and, when
 * MaxFriendDisplay is not negative, cuts it to a random subset. SendMessage stores the caller's
 * callback and sends to one friend or to many. OnSent then shows a result popup and invokes the
 * stored callback once before clearing it.
 */
using System.Collections.Generic;
using SocialModule;

public abstract class FriendRequestsPopup : UserInterface.System.Popup
{
    public FriendRequestData Data { get; private set; }

    /// <summary>
    /// -1 means no limit, and the full friend list is shown.
    /// </summary>
    public virtual int MaxFriendDisplay
    {
        get
        {
            return -1;
        }
    }

    private System.Action<Result> _callback;

    protected override string UiToLoad
    {
        get
        {
            return "UI_FriendRequests";
        }
    }

    public FriendRequestsPopup(FriendRequestData data)
    {
        Data = data;
    }

    public virtual void FetchFriends(System.Action<Result, List<SocialPlayer>> callback)
    {
        FriendMediator.RetrieveFriends(delegate (Result result, List<SocialPlayer> friends)
        {
            if (result.Succeeded && friends != null && this != null)
            {
                if (callback != null)
                {
                    // A negative limit passes the list through. Otherwise at most that many
                    // friends are returned, chosen at random.
                    callback(result, MaxFriendDisplay < 0 ? friends : RandomlySelect(friends, MaxFriendDisplay));
                }
            }
            else if (callback != null)
            {
                // On failure the raw result and list go through untouched, possibly null.
                callback(result, friends);
            }
        });
    }

    public abstract void ApplySelected(List<string> selected, System.Action<Result> callback);

    public abstract bool FriendInteractable(string id);

    protected void SendMessage(List<string> ids, MessageShell message, System.Action<Result> callback)
    {
        if (ids == null || ids.Count == 0)
        {
            if (callback != null)
            {
                // An empty or null selection reports failure at once, and nothing is sent.
                callback(new Result("nothing selected", string.Empty));
            }
        }
        else
        {
            // Only one pending callback is held. OnSent uses it and then clears it.
            _callback = callback;

            if (ids.Count == 1)
            {
                // One id uses a direct message. More than one uses a single group message with all
                // ids.
                MessageMediator.SendMessage(ids[0], message, OnSent);
            }

            if (ids.Count > 1)
            {
                MessageMediator.SendGroupMessage(ids.ToArray(), message, OnSent);
            }
        }
    }

    protected void OnSent(Result result)
    {
        if (this == null)
        {
            return;
        }

        if (result.Succeeded)
        {
            UserInterface.System.PopupMachine.Spawn(new GenericPopup(
                "Success",
                " Message Sent",
                CloseTrigger.HandleSelf), true);
        }
        else
        {
            UserInterface.System.PopupMachine.Spawn(new GenericPopup(
                "Failure",
                " Message Failed to Send\n" + result.error,
                CloseTrigger.HandleSelf), true);
        }

        if (_callback != null)
        {
            // Cleared after use so a later OnSent cannot call the same callback again.
            _callback(result);
            _callback = null;
        }
    }

    protected List<T> RandomlySelect<T>(List<T> list, int max)
    {
        // When the list already fits, the same list instance is returned, not a copy.
        if (list.Count <= max)
        {
            return list;
        }

        List<T> query = new List<T>(list);
        List<T> results = new List<T>();

        // Sampling without replacement from a copy, so no friend appears twice. From 8 friends
        // with max 5, each pass removes the pick, leaving 7, 6, 5 and 4 to choose from.
        while (results.Count < max)
        {
            int index = UnityEngine.Random.Range(0, query.Count);
            results.Add(query[index]);
            query.RemoveAt(index);
        }

        return results;
    }
}
