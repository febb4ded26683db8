using System;
using LANTAVAN.AssetLibrary;
using LANTAVAN.EventSystem;
using LANTAVAN.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls a single row of Messages box for messages popup.
/// 控制消息弹出框的单行消息
/// </summary>
public class EventMessageSlide : UiToggleSlide
{
    #region Attributes
    [SerializeField] private Text _eventTimerText;
    [SerializeField] private Text _header;
    [SerializeField] private Text _body;
    [SerializeField] private Image _image;
    private EventInfo _info;
    #endregion

    #region Methods

    /// <summary>
    /// Populates the slide with the given event information.
    /// 将提供的事件信息填入滑块
    /// </summary>
    public void SetInfo(string header, string body, Sprite icon, EventInfo data)
    {
        _header.text = header;
        _body.text = body;
        // Without an icon the prefab's own sprite and size stay as they are.
        if (icon)
        {
            _image.sprite = icon;
            _image.SetNativeSize();
        }

        _info = data;
    }

    /// <summary>
    /// Called when the user taps the slide. Opens the event progress.
    /// 用户点击时打开事件进度
    /// </summary>
    public void TapInfo()
    {
        EventMediator.ViewEventProgress(_info.GetEventId());
    }

    /// <summary>
    /// Updates remaining event time.
    /// 更新剩余的事件时间
    /// </summary>
    private void Update()
    {
        // Until SetInfo runs there is no event to time, so nothing updates.
        if (_info == null)
        {
            return;
        }

        TimeSpan ts = _info.GetTimeRemaining();

        // An event that has run out removes its own row; the text is still set once on this frame
        // before destruction takes effect.
        if (ts <= new TimeSpan(0))
        {
            Destroy(gameObject);
        }

        SetText(ts);

    }

    private void SetText(TimeSpan _remainingTime)
    {
        _eventTimerText.text = EventMediator.GetFormattedTimeString(_remainingTime);
    }
    #endregion
}
