using UnityEngine;

/// <summary>
/// Waits until the field, session and level profile exist, then starts the match once and disables
/// itself.
/// </summary>
public class MatchRunner : MonoBehaviour
{
    private bool _isRun;

    /// <summary>
    /// The field is created before the session starts, using the current profile's target and
    /// limitation.
    /// </summary>
    private void RunMatch()
    {
        //Initializing field
        FieldAssistant.main.CreateField();
        SessionAssistant.main.StartSession(MatchMediator.CurrentProfile.target, MatchMediator.CurrentProfile.limitation);
    }

    private void Update()
    {
        if (_isRun)
        {
            this.gameObject.SetActive(false); //Not needed, but prevents execution on future frames; perf.
            return;
        }
        if (!IsSpawned())
            return; //Not yet

        RunMatch();
        _isRun = true;
        this.gameObject.SetActive(false); //Not needed, but prevents execution on future frames; perf.
    }

    public static bool IsSpawned()
    {
        if (FieldAssistant.main == null)
            return false;
        if (SessionAssistant.main == null)
            return false;
        if (MatchMediator.CurrentProfile == null)
            return false;

        return true;
    }
}
