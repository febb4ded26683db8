/*
 * Shows one stage of signing in to the social network and, while in the connecting stage, runs the
 * whole sign-in chain. The serialized _connectionType selects the behaviour: BeginPopup shows the
 * failure text, and BeginPostAnimation takes the caller's callback from the ConnectingPopup and
 * then runs Connect, Disconect or Fail. Connect logs in and then has the server compare the cloud
 * save with the local one. Every failure branch spawns a Failure ConnectingPopup with the same
 * callback. Close calls that callback only for the Success and Disconnected stages.
 */
using SocialModule;
using UnityEngine;
using UnityEngine.UI;
using BraleTix.Net;

public class ConnectingControl : AnimatedPopupControl
{
    /// <summary>
    /// Set per prefab in the inspector through _connectionType, not copied from the
    /// ConnectingPopup, so each prefab named in UiToLoad must carry the matching value.
    /// </summary>
    public enum ConnectionType
    {
        Connecting,
        Success,
        Failure,
        Disconnected
    }

    [SerializeField]
    private ConnectionType _connectionType;

    /// <summary>
    /// Stays null until BeginPostAnimation runs, so the login handlers below rely on the animation
    /// having finished first.
    /// </summary>
    private System.Action<Result> _callback;
    private string _error;

    [SerializeField]
    private Text _errorField;

    public override void BeginPopup()
    {
        base.BeginPopup();

        if (_connectionType == ConnectionType.Failure)
        {
            _error = GetPopup<ConnectingPopup>().error;
            if (_errorField != null)
                _errorField.text = _error;
        }
    }

    public override void BeginPostAnimation()
    {
        base.BeginPostAnimation();

        // Captured before Connect starts, because every result branch either invokes this callback
        // or hands it to the next popup.
        _callback = GetPopup<ConnectingPopup>().onConnected;

        if (_connectionType == ConnectionType.Connecting)
        {
            Connect();
        }

        if (_connectionType == ConnectionType.Disconnected)
        {
            Disconect();
        }

        if (_connectionType == ConnectionType.Failure)
        {
            Fail();
        }
    }

    public void Connect()
    {
        // Networking is started before login when no connection is up yet.
        if (!NetManager.Instance.GetNetConnect())
            NetManager.Instance.StartNet();

        SocialMediator.LoginToFenreNix(delegate (Result result, ISocialUser user)
        {
            if (result.Succeeded)
            {
                LinkToUser();
            }
            else
            {
                UserInterface.System.PopupMachine.Spawn(ConnectingPopup.Failure(_callback, result.error), true);
                Close();
            }
        });
    }

    private void LinkToUser()
    {
        // Looks up a server account for the primary network's user id. A null payload means there
        // is no cloud account.
        LANTAVAN.Server.UserAssistant.CheckFenreNix(
            SocialMediator.PrimaryNetwork.UserId,
            delegate (LANTAVAN.Server.ServerResult<LANTAVAN.Server.Core.LocalData.User> result)
        {
            if (result.isSuccessful)
            {
                if (result.payload != null)
                {
                    // This device's own progress is not dropped unasked: the player picks the cloud or the local save.
                    if (LANTAVAN.Server.UserAssistant.User.GameState.Scores.Count > 0)
                    {
                        // The conflict popup takes over the callback. Close here does not invoke
                        // it, because this control is in the Connecting stage.
                        UserInterface.System.PopupMachine.Spawn(new SaveConflictPopup(result.payload, _callback), true);
                        Close();
                    }
                    else if (result.payload.GameState.Scores.Count > LANTAVAN.Server.UserAssistant.User.GameState.Scores.Count)
                    {
                        // Reached only when the local save has zero scores, so any cloud scores
                        // win. With local 0 and cloud 12 the server copy is taken; with local 0
                        // and cloud 0 control falls to LocalConflict.
                        LANTAVAN.Server.UserAssistant.ServerConflict(result.payload, delegate (LANTAVAN.Server.ServerResult fetchResult)
                        {
                            if (fetchResult.isSuccessful)
                            {
                                if (_callback != null)
                                {
                                    // Invoked here directly, because Close in the Connecting stage
                                    // skips the callback.
                                    _callback(new Result());
                                }
                            }
                            else
                            {
                                UserInterface.System.PopupMachine.Spawn(ConnectingPopup.Failure(_callback, fetchResult.error), true);
                            }

                            Close();
                        });
                    }
                    else
                    {
                        LANTAVAN.Server.UserAssistant.LocalConflict(result.payload, delegate (LANTAVAN.Server.ServerResult overwriteResult)
                        {
                            if (overwriteResult.isSuccessful)
                            {
                                if (_callback != null)
                                {
                                    _callback(new Result());
                                }
                            }
                            else
                            {
                                UserInterface.System.PopupMachine.Spawn(ConnectingPopup.Failure(_callback, overwriteResult.error), true);
                            }

                            Close();
                        });
                    }
                }
                else
                {
                    // No cloud account exists, so linking counts as success and the local save
                    // stays as it is.
                    if (_callback != null)
                    {
                        _callback(new Result());
                    }

                    Close();
                }
            }
            else
            {
                // The numeric status code, as a string, becomes the error shown by the failure
                // popup.
                UserInterface.System.PopupMachine.Spawn(ConnectingPopup.Failure(_callback, result.statusCode.ToString()), true);
                Close();
            }
        });
    }

    private void Fail()
    {
        SocialMediator.LogoutOfFenreNix();
        // Colons in the error become dashes, so the error stays a single colon-separated segment
        // of the event name.
        AnalyticsMediator.FireEvent("Social:LoginFailed:" + _error.Replace(":", "-"));
    }

    private void Disconect()
    {
        SocialMediator.LogoutOfFenreNix();
    }

    public override void Close()
    {
        // Success and Disconnected close with a fresh, successful Result. Failure and Connecting
        // do not call the callback here.
        if (_connectionType == ConnectionType.Success || _connectionType == ConnectionType.Disconnected)
        {
            if (_callback != null)
            {
                _callback(new Result());
            }

            // With tutorial index 0, closing also replaces the current UI state with the title
            // state.
            if (LANTAVAN.Server.GameStateAssistant.TutorialIndex == 0)
            {
                UserInterface.System.StateMachine.LoadNewState(new UserInterface.States.TitleState());
            }
        }

        base.Close();
    }

    public override void Escape()
    {
        // The Connecting stage cannot be dismissed while the login or server calls are still
        // pending.
        if (_connectionType == ConnectionType.Connecting)
        {
            return;
        }

        base.Escape();
    }
}
