/*
 * Localized combo popup that activates when taken from a pool and returns itself once its
 * Animation stops playing. The static Play methods fetch a bubble from MatchPools or
 * MatchResources and put it at the world origin. Bubbles set up by numeric id also play a matching
 * voice clip when MatchTurns allows it.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class ComboBubble : PoolableMonoBehaviour
{
	[SerializeField]
	private Animation _animation;
	
	[SerializeField]
	private Text _text;
	
	private int _index = -1; // if set, will play a corrisponding "combomod" audio clip

	public override void Begin()
	{
		base.Begin();
		gameObject.SetActive(true);
	}

	// Update is called once per frame
	void Update()
	{
		// The bubble is checked every frame and returns itself as soon as the clip ends, so the
		// clip's length sets how long it stays on screen.
		if (!_animation.isPlaying)
		{
			Return();
		}
	}
	
	/// <summary>
	/// Example: tagId 3 looks up the key "comboPop3" and stores 3, so Play later requests
	/// "ComboSound_3".
	/// </summary>
	public void SetText(int tagId)
	{
		SetText(string.Format("comboPop{0}", tagId));

		_index = tagId;
	}
	
	/// <summary>
	/// This overload does not touch _index, so bubbles set up only by text keep -1 and stay silent.
	/// </summary>
	public void SetText(string tag)
	{
		_text.text = ScriptLocalization.Get(tag);
	}

	public static void Play(bool isLarge = false) // plays a random combo popup
	{
		var comboBubble = isLarge
							? MatchPools.Instance.GetLargeComboBubble()
							: MatchPools.Instance.GetComboBubble();

		if (comboBubble._index >= 0)
		{
            if (MatchTurns.CanVoiceSoundPlay())
            {
			    AudioController.Instance.PlaySound("ComboSound_" + comboBubble._index, 1f, false, 0.1f, 0f, 1f, false, true, 0.2f);
            }
		}

		comboBubble.transform.position = new Vector3(0f, 0f, 0f);  // Set it to the middle of the screen
	}
	
	public static void PlayFinal()
	{
		var comboBubble = MatchPools.Instance.GetFinalComboBubble();

		if (comboBubble != null)
		{
			comboBubble.transform.position = new Vector3(0f, 0f, 0f);  // Set it to the middle of the screen
		}
	}

	/// <summary>
	/// Takes its object from MatchResources rather than a pool and overrides the text with any
	/// localization key.
	/// </summary>
	public static void PlayCustom(string tag)
	{
		GameObject comboPopupObj = MatchResources.Effect.GetComboBubble();

		if (comboPopupObj == null)
		{
			return;
		}

		var comboBubble = comboPopupObj.GetComponent<ComboBubble>();

		if (comboBubble != null)
		{
			comboBubble.SetText(tag);
		}

		comboPopupObj.transform.position = new Vector3(0f, 0f, 0f);  // Set it to the middle of the screen
	}
}
