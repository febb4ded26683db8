/*
 * Counts down one step per swap after Init, shows the number in the chip's colour and pulses at
 * two or below. Once the count sits at zero while the session can wait for more than 0.25 s, it
 * reports a loss through a static flag shared by every burner, so only one loss is raised until
 * AddMore clears it. Destroying it plays effects and returns the chip after two short delays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Chip))]
public class BurnerChip : SimpleChip
{
	public static bool lossReported = false;
	
	[SerializeField] private Animator _animator;
	[SerializeField] private Text _countdownText;
	[SerializeField] private SpriteRenderer _flameColor;
	[SerializeField] private ParticleSystem _explosion;
	[SerializeField] private SpriteRenderer _bgRenderer;

	private bool _trackingReported;
	
	private float _ticker;
	private int _lastCount = -1;
	/// <summary>
	/// Stays at -1 until SetCount or AddMore is called, and Update does nothing while it is
	/// negative.
	/// </summary>
	private int _currentCount = -1;

	public override void Init(int id, bool perfect = false)
	{
		base.Init(id, perfect);
		
		_lastCount = SessionAssistant.main.swapEvent;
		_trackingReported = false;
	}

	protected override void UpdateGraphic(int id, bool perfect)
	{
		Color graphicColor = MatchResources.Chips.GetColor(id);
		if (_flameColor != null)
		{
			_flameColor.color = graphicColor;
		}
		_countdownText.color = graphicColor;
	}

	private void ReportTracking()
	{
		if (_trackingReported)
		{
			return;
		}

		// Init resets this flag, and both OnChipReturn and the destroy coroutine call here, so the
		// tracker drops one burner only once per life.
		_trackingReported = true;
		SpecialSpawnTracker.RemoveSpecial(SpecialSpawnTracker.SpecialType.Burner);
	}

	public override void OnChipReturn()
	{
		base.OnChipReturn();
		ReportTracking();
	}

	private IEnumerator DestroyChipFunction()
	{
		AudioController.Instance.PlaySound("Blockers_Burner_destroy");
		matching = true;
		AudioController.Instance.PlayRandomFromGroup("Combo");
		_animator.SetTrigger("End");
		_animator.SetBool("Pulse", false);

		ReportTracking();
		yield return new WaitForSeconds(.1f);
		matching = false;
		chip.ParentRemove();
		yield return new WaitForSeconds(.1f);
		chip.Return();
	}

	private void Update()
	{
		if (lossReported)
			return;
		
		if (_lastCount < 0 || _currentCount < 0)
			return;

		if (_currentCount == 0 && SessionAssistant.main.CanIWait())
		{
			_ticker += Time.deltaTime;
			
			if (_ticker > 0.25f)
			{
				_ticker = 0f;
				lossReported = true;
				MatchMediator.LoseFromBurner();
				return;
			}
		}
		else
		{
			_ticker = 0f;
		}

		int swapEvent = SessionAssistant.main.swapEvent;
		// Several swaps in one frame still take off only one, since _lastCount jumps straight to
		// the newest swapEvent; for example a count of 3 with one swap becomes 2 and starts the
		// pulse.
		if (swapEvent <= _lastCount)
			return;

		_lastCount = swapEvent;
		SetCount(_currentCount - 1);
	}

	public override void DestroyFromChip()
	{
		StartCoroutine(DestroyChipFunction());
	}

	public void SetCount(int newCount)
	{
		if (newCount < 0)
		{
			newCount = 0;
		}
		
		_currentCount = newCount;
		_countdownText.text = _currentCount.ToString();
		_animator.SetBool("Pulse", (_currentCount <= 2));
	}

	public int GetCurrentCount()
	{
		return _currentCount;
	}

	public void AddMore(int count)
	{
		if (lossReported)
		{
			lossReported = false;
		}
		
		// This also covers the unset -1 state: at 0 or -1, AddMore(5) gives 5, while at 3 it gives
		// 8.
		if (_currentCount <= 0)
		{
			SetCount(count);
		}
		else
		{
			SetCount(_currentCount + count);
		}
	}

	public void ExplodeAnimation()
	{
		AudioController.Instance.PlaySound("BurnerBombExplosion");
		_explosion.gameObject.SetActive(true);
		_explosion.Stop(true);
		_explosion.Clear(true);
		_explosion.Play(true);
		_bgRenderer.enabled = false;
	}

	public void ExplodeIfEmpty()
	{
		if (_currentCount <= 0)
		{
			ExplodeAnimation();
		}
	}
}
