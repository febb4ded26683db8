using Mediators;
using LANTAVAN.Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles actions in the Lose Final popup.
/// </summary>
public class LoseFinalControl : AnimatedPopupControl
{
    #region Attributes

    [SerializeField] private Text _titleText;
    [SerializeField] private Text _scoreText;

    [Header("Objective Containers")]
    [SerializeField] private GameObject _objMoves;
    [SerializeField] private GameObject _objTime;
    [SerializeField] private GameObject _objJelly;
    [SerializeField] private GameObject _objIce;
    [SerializeField] private GameObject _objDrop;
    [SerializeField] private GameObject _objBomb;
    [SerializeField] private GameObject _objCollect;
    [SerializeField] private GameObject _objBurner;
    [SerializeField] private GameObject _objQuit;

    [SerializeField] private GameObject[] _disableWhenQuit;
    #endregion

    #region Methods

    /// <summary>
    /// Shows the title and score of the lost level.
    /// 显示失败关卡的标题和分数。
    /// </summary>
    public override void BeginPopup()
    {
        base.BeginPopup();

        // The level index is zero-based, so one is added for the title; index 0 shows as level 1.
        _titleText.text = string.Format(LocalizationMediator.Localize("lostTitle"), MatchMediator.CurrentLevelIndex + 1);
        _scoreText.text = SessionAssistant.main.score.ToString();

        UpdateObjectiveDisplay();
    }

    private void UpdateObjectiveDisplay()
    {
        LoseFinalPopup popupData = GetPopup<LoseFinalPopup>();
        // A missing popup object counts as neither quit nor burner, so the normal objective
        // display is used.
        bool fromQuit = popupData != null && popupData.IsFromQuit;
        bool fromBurner = popupData != null && popupData.IsFromBurner;

        // Quitting shows its own container and hides the listed objects, then still falls through
        // so the objective below is shown too.
        if (fromQuit)
        {
            _objQuit.SetActive(true);

            for (int i = 0; i < _disableWhenQuit.Length; i++)
            {
                _disableWhenQuit[i].SetActive(false);
            }
        }

        // A burner loss shows only the burner container and skips the objective switch entirely.
        if (fromBurner)
        {
            _objBurner.SetActive(true);

            return;
        }

        // Targets without a case of their own fall to the default, which picks time or moves from
        // the level's limitation.
        switch (MatchMediator.CurrentProfile.target)
        {
            default:
                if (MatchMediator.CurrentProfile.limitation == Limitation.Time)
                    _objTime.SetActive(true);
                else
                    _objMoves.SetActive(true);
                break;

            case FieldTarget.Jelly:
                _objJelly.SetActive(true);
                break;
            case FieldTarget.Block:
                _objIce.SetActive(true);
                break;
            case FieldTarget.Color:
                _objCollect.SetActive(true);
                break;
            case FieldTarget.SugarDrop:
                _objDrop.SetActive(true);
                break;
            case FieldTarget.BombFire:
                _objBomb.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Player has selected to replay the level. Attempt to take a life from the player.
    /// 玩家已选择重玩关卡。 尝试从玩家生命中消耗一个生命。
    /// </summary>
    public void TapRetry()
    {
        AudioController.Instance.CancelConditionalMusicSwitch();

        // No life is taken and the popup stays open when the attempt fails.
        if (LifeTracker.Instance.AttemptTakeLife() == false)
        {
            // Fail state - spawn a popup prompting player to ask for a life from friend first.
            UserInterface.System.PopupMachine.Spawn(new GetLifePopup());
            return;
        }

        SoundPackageLoader.Instance.ReloadFieldMusic();

        // The popup closes before the level reloads, so the retry starts with no lose screen on
        // top.
        Close();

        // A false result falls back to reloading the stored level resource by name.
        if (MatchMediator.LoadLevel(MatchMediator.CurrentLevelIndex) == false)
        {
            // Level was online and downloaded - reload that level resource.
            string resource = MatchMediator.CurrentLevelResource;
            MatchMediator.LoadLevelResource(resource);
        }
    }

    /// <summary>
    /// Player has selected to go back to the world menu.
    /// 玩家已选择返回世界菜单。
    /// </summary>
    public void TapNext()
    {
        AudioController.Instance.CancelConditionalMusicSwitch();

        Close();

        UserInterface.System.StateMachine.LoadNewState(new UserInterface.States.LandingState());
    }

    #endregion

    /// <summary>
    /// Closes lost popup.
    /// </summary>
    public override void Escape()
    {
        // Escape behaves like the next button, returning to the landing state.
        TapNext();
    }
}
