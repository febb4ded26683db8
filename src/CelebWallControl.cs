/*
 * Fills the celebrity wall: for each celebrity, a shell prefab "Shell0", "Shell1" and so on holds
 * a Polaroid. One extra slot at the end is marked as coming soon. A frame after the popup starts,
 * it runs the CelebWallPopup callback and turns off landscape rotation. Close restores the saved
 * rotation setting and checks the tutorial step.
 */
using System.Collections;
using UnityEngine;
using UserInterface.Popups;
using UserInterface.System;

public class CelebWallControl : PopupControl
{
	#region Editor
	public Transform panelParent;
	#endregion

	#region UI_control
	public override void BeginPopup()
	{
		Mediators.Tutorial.TutorialMediator.CheckForStep(Mediators.Tutorial.GamePosition.Celeb);
		var celebs = CelebrityStandin.celebrities;
		// The bound is inclusive, so three celebrities give four slots, "Shell0" to "Shell3", and
		// the last one is the coming-soon polaroid.
		for (int i = 0; i <= celebs.Count; i++)
		{
			PolaroidShell placeHolder = Instantiate(Resources.Load<PolaroidShell>("Shell" + i));
			placeHolder.transform.SetParent(panelParent.transform, false);
			Polaroid polaroid = Instantiate(Resources.Load<Polaroid>("Polaroid"));
			polaroid.transform.SetParent(placeHolder.positioner, false);
			if (i < celebs.Count)
			{
				polaroid.Init(celebs[i]);
			}
			else
			{
				//add comingsoon
				polaroid.SetAsComingSoon();
			}
		}
		base.BeginPopup();
		StartCoroutine(CallAfterFrame());

	}
	private IEnumerator CallAfterFrame()
	{
		// Waiting one frame lets the spawned popup finish before its callback runs.
		yield return null;
		var popup = GetPopup<CelebWallPopup>();
		if (popup != null)
		{
			popup.CallSpawnedCallback();
		}

		_shouldAllowRot = ScreenRotation.AllowLandscape;
		ScreenRotation.AllowLandscape = false;
	}
    
    public void Options()
    {
        PopupMachine.Spawn(new OptionsPopup(false), true);
    }

    public override void Close()
    {
        base.Close();
        
        ScreenRotation.AllowLandscape = _shouldAllowRot;

		Mediators.Tutorial.TutorialMediator.CheckForStep(Mediators.Tutorial.GamePosition.RestaurantFromCelebWall);
	}
    #endregion

    /// <summary>
    /// If Close runs before the coroutine saves the setting, this default re-enables landscape.
    /// </summary>
    private bool _shouldAllowRot = true;
}
