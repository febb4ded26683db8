/*
 * Tracks the remaining moves and the running combo count, and plays combo bubbles as the combo
 * grows. Setting MovesRemaining resets both Combo and LastTimerSpawnedOn, so any move-count update
 * starts a fresh combo.
 */
using System;
using UnityEngine;

public static class MatchTurns
{
    #region Static Parameters
    private static int _movesRemaining;
    #endregion

    #region Static Properties
    public static int MovesRemaining
    {
        get
        {
            return _movesRemaining;
        }
        set
        {
            _movesRemaining = value;
            Combo = 0;
            LastTimerSpawnedOn = 0;
        }
    }
    public static int Combo { get; private set; }

    public static int LastTimerSpawnedOn { get; set; }
    #endregion

    #region Constants
    private static readonly TimeSpan _bubbleBuffer = TimeSpan.FromSeconds(.5);
    #endregion
    #region Static Methods
    /// <summary>
    /// Bubbles play only on odd combos of 3 or more (3, 5, 7, …), and at most once per half second
    /// of server time. Because these combos all exceed 2, Combo &gt; 2 is always true when Play is
    /// reached.
    /// </summary>
    public static void AddCombo()
    {
        if (!_soundOptionSet)
            SetSoundOption();

        Combo++;

        if (Combo == 0 || Combo == 1 || Combo % 2 == 0)
            return;

        DateTime now = BraleTix.Net.NetManager.Instance.ServerTimeNow;
        if (now - _lastBubble < _bubbleBuffer)
            return;
        ComboBubble.Play(Combo > 2);
        _lastBubble = now;
    }
    #endregion
    #region voice
    static DateTime _lastBubble = DateTime.MinValue;
    static bool _soundOptionSet = false;
    static bool _voiceOption = false;

    /// <summary>
    /// A stored 0, or a missing key (GetInt returns 0), turns voice on. The preference is read
    /// lazily on the first AddCombo.
    /// </summary>
    static void SetSoundOption()
    {
        if (PlayerPrefs.GetInt("voiceToggleOption") == 0)
            _voiceOption = true;
        else
            _voiceOption = false;

        _soundOptionSet = true;
    }
    public static void SetVoiceOption(bool state)
    {
        _voiceOption = state;
    }
    public static bool CanVoiceSoundPlay()
    {
        return _voiceOption;
    }
    #endregion
}
