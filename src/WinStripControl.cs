/*
 * Drives the strip shown at puzzle start, on a win or on a loss. BeginPopup sets the animator
 * flags, the message text, the sounds and one header image from the WinStripPopup. After the intro
 * animation, Remove closes the strip once GetWaitTime seconds have passed, or sooner after
 * SkipTap. A skip is only accepted after BeginPostAnimation, because BeginPopup clears both skip
 * flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LANTAVAN.Localization;

public class WinStripControl : AnimatedPopupControl
{
    [SerializeField]
    private Text _objectiveText = null;
    [SerializeField]
    private Animator _controller = null;
    
    [Header("Objective Header Art")]
    [SerializeField]
    private GameObject _movesHeader = null;
    [SerializeField]
    private GameObject _oilHeader = null;
    [SerializeField]
    private GameObject _timeHeader = null;
    [SerializeField]
    private GameObject _droppableHeader = null;
    [SerializeField]
    private GameObject _blockHeader = null;
    [SerializeField]
    private GameObject _colorHeader = null;
    [SerializeField]
    private GameObject _bombHeader = null;
    [SerializeField]
    private GameObject _burnerHeader = null;
        
    /// <summary>
    /// Copies of the popup flags, kept so that GetWaitTime and BeginPostAnimation can use them
    /// after BeginPopup.
    /// </summary>
    private bool _isQuest = false;
    private bool _isGameStart = false;
    private bool _skipTappable = false;
    private bool _skipTapped = false;

    // Added for lose supports
    [SerializeField]
    private GameObject _loseCross = null;


    /// <summary>
    /// Wait times in seconds for each case; GetWaitTime chooses between them.
    /// </summary>
    [SerializeField]
    private float _questWaitTime = 3f;
    [SerializeField]
    private float _regularWaitTime = 3f;
    [SerializeField]
    private float _regularWaitExitTime = 4f;
    [SerializeField]
    private float _questLoseWaitTime = 3f;

    public override void BeginPopup()
    {
        // Resetting both flags stops a reused control from closing at once because of an earlier
        // tap.
        _skipTappable = false;
        _skipTapped = false;
        WinStripPopup popup = GetPopup<WinStripPopup>();

        if (popup != null)
        {
            _controller.SetBool("PuzzleStart", popup.IsGameStart);
            _controller.SetBool("IsQuest", popup.IsQuest);

            _isQuest = popup.IsQuest;
            _isGameStart = popup.IsGameStart;

            if (!popup.IsLose)
            {
                _objectiveText.text = (popup.IsGameStart) ? GetLevelObjectiveText() : GetLevelCompleteText();
                // Win music plays only at the end of a regular level; quest ends get their own
                // sounds in BeginPostAnimation, and the start strip plays neither. The music
                // changes to the win loop after 4.73 s.
                if (!_isGameStart && !_isQuest)
                {                    
                    AudioController.Instance.PlaySound("YouWin", 1f, false, 0.1f, 0.0f, 1f, true, false, 0.0f);
                    AudioController.Instance.PlaySound("YouWinPart", 1f, false, 0.1f, 1.125f, 1f, false, false, 0.2f);              
                    AudioController.Instance.SetConditionalMusicSwitch(4.73f, "Music_WinLoop", 0, 0);
                }
            }
            else
            {
                AudioSource source = AudioController.Instance.PlaySound("LevelLose", 1f, false, 0.1f, 0.0f, 1f, true, false, 0.0f);
                AudioController.Instance.SetConditionalMusicSwitch(3.683f, "Music_LoseLoop", 0, 0);

                // On a loss, a quit takes priority over a burner loss; otherwise the text comes
                // from the level's target and limitation.
                if (popup.IsFromQuit)
                {
                    _objectiveText.text = LocalizationMediator.Localize("loseFinalQuit");
                }
                else if (!popup.IsFromBurner)
                {
                    _objectiveText.text = MatchMediator.GetLoseInfoText(MatchMediator.CurrentProfile.target, MatchMediator.CurrentProfile.limitation);
                }
                else
                {
                    _objectiveText.text = LocalizationMediator.Localize("loseFinalBurner");
                }
            }

            
            SetHeaderImage();

            if (_isGameStart && !popup.IsFromQuit && !popup.IsLose)
            {
                AudioController.Instance.PlaySound("panelWooshOn", 1f, false, 0.1f, 1f, 1f, false, false, 0.2f);
            }
            _loseCross.SetActive(popup.IsLose);
        }

        // The base call runs after the content is set, so the intro animation shows the final text
        // and header.
        base.BeginPopup();
    }

    public override void BeginPostAnimation()
    {
        // From here on, a tap or Escape can end the wait early.
        _skipTappable = true;
        this.StartCoroutine(Remove());
        if (!_isGameStart && _isQuest)
        {
            AudioController.Instance.PlaySound("Plane", 1f, false, 0.1f, 0.0f, 1f, false, false, 0.2f);
            AudioController.Instance.PlaySound("ChefsQuestObjectiveComplete", 1f, false, 0.1f, 0.0f, 1f, true, false, 0.2f);
        }
        base.BeginPostAnimation();
    }
    
    private string GetLevelCompleteText()
    {
        return MatchMediator.GetObjectiveComplete();
    }

    private string GetLevelObjectiveText()
    {
        return MatchMediator.GetObjectiveText();
    }

    public float GetWaitTime()
    {
        if(_isQuest)
        {
            // A quest uses _questLoseWaitTime for any strip that is not the start, win or loss. A
            // regular level uses _regularWaitExitTime, 4 s by default.
            return (_isGameStart) ? _questWaitTime : _questLoseWaitTime;
        }

        return (_isGameStart) ? _regularWaitTime : _regularWaitExitTime;
    }
    
    private IEnumerator Remove()
    {
        float target = GetWaitTime();

        float ticker = 0;
        // Counts frame time, so the strip closes after about the wait time, or on the first frame
        // after a skip tap.
        while(!_skipTapped && ticker < target)
        {
            ticker += Time.deltaTime;
            yield return null;
        }

        Close();
    }

    private void SetHeaderImage()
    {
        WinStripPopup popup = GetPopup<WinStripPopup>();
        // A burner loss takes priority over every other header.
        if (popup != null && popup.IsFromBurner)
        {
            if (this._burnerHeader != null) _burnerHeader.SetActive(true);
            return;
        }

        // At most one header is turned on: the target's header if the target is listed here,
        // otherwise the moves or time header by limitation. Missing header objects are skipped,
        // and no header is turned off here.
        switch (MatchMediator.CurrentProfile.target)
        {
            case (FieldTarget.SugarDrop):
                if(this._droppableHeader != null) _droppableHeader.SetActive(true);
                return;

            case (FieldTarget.Jelly):
                if (this._oilHeader != null) _oilHeader.SetActive(true);
                return;

            case (FieldTarget.Color):
                if (this._colorHeader != null) _colorHeader.SetActive(true);
                return;
            case (FieldTarget.Block):
                if (this._blockHeader != null) _blockHeader.SetActive(true);
                return;
            case (FieldTarget.BombFire):
                if(this._bombHeader != null)_bombHeader.SetActive(true);
                return;             
        }
        switch (MatchMediator.CurrentProfile.limitation)
        {
            case (Limitation.Moves):
                if (this._movesHeader != null) _movesHeader.SetActive(true);
                break;
            case (Limitation.Time):
                if (this._timeHeader != null) _timeHeader.SetActive(true);
                break;
        }
    }

    //Pressing button to skip animation.
    public void SkipTap()
    {
        if (_skipTappable)
        {
            _skipTapped = true;
        }
    }

    public override void Escape()
    {
        // Escape only skips, so before the intro animation ends it has no effect.
        SkipTap();
    }
}
