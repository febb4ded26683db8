/*
 * Lists the player's friends as toggle slides so the player can pick friends to send a message to.
 * The concrete FriendRequestsPopup supplies the data. BeginPopup sets the flair art and texts from
 * the popup's Data and then asks the popup for friends asynchronously, spawning one slide per
 * friend once the list arrives. ApplyFilter hides slides by name, and Send passes the ids of
 * selected slides to the popup's ApplySelected. When the send succeeds, OnMessageSent asks the
 * popup again whether each friend can still be messaged and updates every slide.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using SocialModule;

public class FriendRequestsControl : AnimatedPopupControl
{
    #region UI_COMPONENTS
    [SerializeField]
    private Image _flairObject;
    [SerializeField]
    private Image _buttonFlairObject;
    [SerializeField]
    private Text _titleText;
    [SerializeField]
    private Text _acceptText;

    [Header("Scroller Objects")]
    [SerializeField]
    private FriendRequestsSlide _slideResource;
    [SerializeField]
    private UiScroller _scroll;
    [SerializeField]
    private InputField _inputField;
    #endregion UI_COMPONENTS

    /// <summary>
    /// Assigned in BeginPopup. UpdateFlair, SpawnSlides, Send and OnMessageSent all need it set
    /// first.
    /// </summary>
    private FriendRequestsPopup _popup;
    /// <summary>
    /// Holds every spawned slide, hidden or not, so the filter and the refresh after sending cover
    /// the whole list.
    /// </summary>
    private List<FriendRequestsSlide> _slides = new List<FriendRequestsSlide>();

    public void CheckAll(bool isChecked)
    {
        // Selects or clears every slide in the scroller, hidden ones included.
        _scroll.ToggleAll(isChecked);
    }

    public override void BeginPopup()
    {
        base.BeginPopup();
        _popup = GetPopup<FriendRequestsPopup>();
        // Needs _popup, so it must follow the GetPopup call.
        UpdateFlair();

        _popup.FetchFriends(delegate (Result result, List<SocialPlayer> friends)
        {
            // Stop here to avoid irritating NRE in unfortunate situations.
            if (!result.Succeeded || friends == null || this == null || _scroll == null)
            {
                return;
            }

            // Slides are added on top of any existing ones. Nothing clears the list first.
            SpawnSlides(friends);
        });
    }

    private void SpawnSlides(List<SocialPlayer> friends)
    {
        for (int i = 0; i < friends.Count; i++)
        {
            var slide = _scroll.SpawnSlide<FriendRequestsSlide>(_slideResource);
            // Each slide starts disabled when the popup reports that friend as not messageable.
            slide.Init(friends[i].User.Name, friends[i].User.Id, _popup.FriendInteractable(friends[i].User.Id));
            _slides.Add(slide);
        }
    }

    private void UpdateFlair()
    {
        FriendRequestData data = _popup.Data;

        // Unity's bool check on the sprite treats a missing sprite as absent, and that hides the
        // image.
        if (data.flair)
        {
            _flairObject.gameObject.SetActive(true);
            _flairObject.sprite = data.flair;
            _flairObject.SetNativeSize();
        }
        else
        {
            _flairObject.gameObject.SetActive(false);
        }

        if (data.btnFlair)
        {
            _buttonFlairObject.gameObject.SetActive(true);
            _buttonFlairObject.sprite = data.btnFlair;
            _buttonFlairObject.SetNativeSize();
        }
        else
        {
            _buttonFlairObject.gameObject.SetActive(false);
        }

        // An empty title key falls back to a generic title, and an empty button key to the accept
        // label.
        _titleText.text = string.IsNullOrEmpty(data.titleKey)
            ? LANTAVAN.Localization.LocalizationMediator.Localize("requestFallback")
            : LANTAVAN.Localization.LocalizationMediator.Localize(data.titleKey);

        _acceptText.text = string.IsNullOrEmpty(data.buttonKey)
            ? LANTAVAN.Localization.LocalizationMediator.Localize("friendRequestAccept")
            : LANTAVAN.Localization.LocalizationMediator.Localize(data.buttonKey);
    }

    /// <summary>
    /// An empty filter shows every slide, since every name contains the empty string.
    /// </summary>
    public void ApplyFilter(string filter)
    {
        for (int i = 0; i < _slides.Count; i++)
        {
            _slides[i].gameObject.SetActive(Contains(_slides[i].Name, filter));
        }
    }

    private bool Contains(string baseText, string target)
    {
        // Regex.Escape makes the filter literal and IgnoreCase ignores case, so "a.b" matches only
        // "a.b" or "A.B", never "axb".
        return System.Text.RegularExpressions.Regex.Match(baseText, System.Text.RegularExpressions.Regex.Escape(target), System.Text.RegularExpressions.RegexOptions.IgnoreCase).Success;
    }

    public void Send()
    {
        List<UiToggleSlide> slides = _scroll.ReturnSelectedSlides();
        List<string> ids = new List<string>();
        var u = new List<FriendRequestsSlide>();

        for (int i = 0; i < slides.Count; i++)
        {
            // Selected slides of any other type are skipped.
            FriendRequestsSlide slide = slides[i] as FriendRequestsSlide;

            if (slide == null)
            {
                continue;
            }

            ids.Add(slide.Id);
            u.Add(slide);
        }

        // The message goes to the selected ids only. The slides refresh after the result returns.
        _popup.ApplySelected(ids, OnMessageSent);
    }

    private void OnMessageSent(Result result)
    {
        // Failed sends leave the slides as they were. The check on this also stops the update if
        // the control was destroyed meanwhile.
        if (!result.Succeeded || this == null || _slides == null)
        {
            return;
        }

        for (int i = 0; i < _slides.Count; i++)
        {
            _slides[i].SetInteractable(_popup.FriendInteractable(_slides[i].Id));
        }
    }
}
