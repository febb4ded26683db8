/*
 * Pooled floating score number that returns itself when its Animation stops. A static list of live
 * bubbles stops a new one from spawning within _VARIANCE_TOLERANCE world units of an existing one.
 * Begin adds a bubble to that shared list, and Return or OnDestroy removes it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreBubble : PoolableMonoBehaviour
{
    private const float _VARIANCE_TOLERANCE = 0.45f;

	public Text text;

	[SerializeField]
	private Animation _anim;

	/// <summary>
	/// Shared by all bubbles; it holds only those between Begin and Return or destruction.
	/// </summary>
	private static List<ScoreBubble> _bubbles = new List<ScoreBubble>(50);

	/// <summary>
	/// Guards the shared list, so repeated Begin or Return calls never add a bubble twice or remove
	/// it twice.
	/// </summary>
	private bool _inList;

	public override void Begin()
	{
		base.Begin();

		if (_anim == null)
		{
			_anim = GetComponent<Animation>();
		}

		gameObject.SetActive(true);
		
		SetTracking(true);
	}
	
	public override void Return()
	{
		base.Return();

		SetTracking(false);
	}

	private void OnDestroy()
	{
		SetTracking(false);
	}
	
	private void SetTracking(bool isTracking)
	{
		if (_inList)
		{
			if (isTracking)
			{
				return;
			}

			_bubbles.Remove(this);
			
			_inList = false;
		}
		else
		{
			if (!isTracking)
			{
				return;
			}

			_bubbles.Add(this);
			
			_inList = true;
		}
	}
	
	public void SetInfo(int scoreAmount, int colorId)
	{
		text.text = scoreAmount.ToString();
		
		text.color = MatchResources.Chips.GetScoreColor(colorId);
	}

	void Update()
	{
		if (!_anim.isPlaying)
		{
			Return();
		}
	}
	
	// true means a score bubble already exists very close to this location
	private static bool IsPositionOccupied(Vector3 pos)
	{
		for (int a = 0; a < _bubbles.Count; ++a)
		{
			// Destroyed or inactive entries are ignored, even if they are still listed.
			if (_bubbles[a] == null || !_bubbles[a].gameObject.activeInHierarchy)
			{
				continue;
			}
			
			// Example: with a bubble at (1,0,0), a request at (1.3,0,0) is 0.3 away and blocked,
			// while one at (1.5,0,0) is 0.5 away and spawns.
			if (Vector3.Distance(_bubbles[a].transform.position, pos) < _VARIANCE_TOLERANCE)
			{
				return true;
			}
		}

		return false;
	}

	public static void Bubbling(int score, Vector3 trans, int id)
	{
		// A score near an existing bubble is dropped rather than stacked on top of it.
		if (IsPositionOccupied(trans))
		{
			return;
		}

		var bubble = MatchPools.Instance.GetScoreBubble();

		if (bubble == null)
		{
			return;
		}

		bubble.transform.position = trans;

		bubble.SetInfo(score, id);
	}
}
