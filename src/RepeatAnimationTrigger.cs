/*
 * Fires an Animator trigger repeatedly. Each wait is _triggerTime plus a random offset within
 * ±_randomVariation, so 3 ± 0.5 gives a wait of 2.5 to 3.5 seconds.
 */
using UnityEngine;

public class RepeatAnimationTrigger : MonoBehaviour {
	
	[SerializeField, Header("Animation Data")]
	private Animator _animator;
	[SerializeField]
	private string _triggerString;
	[SerializeField, Header("Timing Data")]
	private float _triggerTime;
	[SerializeField]
	private float _randomVariation;
	private float _ticker;
	private float _nextTime;
	
	private void Start()
	{
		if (_animator == null) {
			_animator = GetComponent<Animator>();
		}
		Reset();
	}
	
	private void Reset()
	{
		_ticker = 0f;
		_nextTime = _triggerTime + Random.Range(-_randomVariation, _randomVariation);
	}
	
	private void Trigger()
	{
		if (_animator == null) {
			return;
		}
		_animator.SetTrigger(_triggerString);
	}
	
	private void Update()
	{
		_ticker += Time.deltaTime;
		// The ticker restarts from zero, so time overshooting the deadline is dropped.
		if (_ticker >= _nextTime) {
			Trigger();
			Reset();
		}
	}
}
