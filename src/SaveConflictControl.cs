/*
 * Lets the player choose between the local save and a cloud save when both exist. BeginPopup reads
 * the cloud user and callback from SaveConflictPopup and shows level counts and patron values side
 * by side. UseCloud and UseLocal ask the server to keep one side, then spawn a Success or Failure
 * ConnectingPopup carrying the same callback and close. The choice cannot be escaped.
 */
using SocialModule;
using LANTAVAN.Server;
using LANTAVAN.Server.Core.LocalData;
using UnityEngine;
using UnityEngine.UI;

public class SaveConflictControl : AnimatedPopupControl
{
    private System.Action<Result> _callback;

    private User _altUser;

    [SerializeField]
    private Text _levelLocal, _patronsLocal;

    [SerializeField]
    private Text _levelCloud, _patronsCloud;

    /// <summary>
    /// Set by the first choice so a second tap is ignored while the server call is pending.
    /// </summary>
    private bool _isConnecting;

    public override void BeginPopup()
    {
        SaveConflictPopup popup = GetPopup<SaveConflictPopup>();
        _callback = popup.callback;
        _altUser = popup.altUser;

        // The level shown is the count of score entries in each save.
        _levelLocal.text = UserAssistant.User.GameState.Scores.Count.ToString();
        _patronsLocal.text = UserAssistant.User.GameState.RestaurantData.Value.ToString();

        _levelCloud.text = _altUser.GameState.Scores.Count.ToString();
        _patronsCloud.text = _altUser.GameState.RestaurantData.Value.ToString();

        _isConnecting = false;
        // The texts are filled in before the base popup begins.
        base.BeginPopup();
    }

    public void UseCloud()
    {
        if (_isConnecting)
        {
            return;
        }

        _isConnecting = true;

        // Keeps the cloud copy. The ConnectingPopup that follows handles the callback.
        UserAssistant.ServerConflict(_altUser, delegate (ServerResult result)
        {
            UserInterface.System.PopupMachine.Spawn(result.isSuccessful
                ? ConnectingPopup.Success(_callback)
                : ConnectingPopup.Failure(_callback, result.error), true);

            Close();
        });
    }

    public void UseLocal()
    {
        if (_isConnecting)
        {
            return;
        }

        _isConnecting = true;

        // Keeps the local save over the cloud user.
        UserAssistant.LocalConflict(_altUser, delegate (ServerResult result)
        {
            UserInterface.System.PopupMachine.Spawn(result.isSuccessful
                ? ConnectingPopup.Success(_callback)
                : ConnectingPopup.Failure(_callback, result.error), true);

            Close();
        });
    }

    public override void Escape()
    {
        // Dismissing is blocked, so the player must pick one save.
        return;
    }
}
