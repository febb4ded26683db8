/*
 * Holds an optional callback that CelebWallControl invokes a frame after the wall spawns. Clearing
 * it after the call means repeated invocations run it only once.
 */
using System;
using UserInterface.System;

public class CelebWallPopup : Popup
{
	#region Init
	public CelebWallPopup() { }
	public CelebWallPopup(Action callback)
	{
		_spawnedCallback = callback;
	}
	#endregion
	#region Popup_Overrides
	protected override string UiToLoad
	{
		get { return "Ui_CelebWall"; }
	}
	#endregion

    public void CallSpawnedCallback()
    {
        if (_spawnedCallback != null)
        {
            _spawnedCallback();
        }

        _spawnedCallback = null;
    }

    private Action _spawnedCallback;
}
