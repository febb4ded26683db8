/*
 * Keeps one chef-battle effect instance, parented under the splash detector's transform, and
 * replays its particles, animator trigger and sound on demand. CreateEffects replaces any previous
 * instance, and Play creates one lazily when none exists.
 */
using UnityEngine;

public class ChefBattleEffects : MonoBehaviour
{
	private static ChefBattleEffects _instance;

	[SerializeField]
	private ParticleSystem _particles;

	[SerializeField]
	private Animator _animator;

	public static ChefBattleEffects CreateEffects(bool disable = true)
	{
		var detector = SplashDetector.GetTransform();

		if (detector == null)
		{
			Debug.LogWarning("Could not find splash detector to spawn chef battle resources under!");
			return null;
		}

		// get rid of last one
		if (_instance != null)
		{
			Destroy(_instance.gameObject);
		}

		_instance = MatchResources.Effect.GetChefBattleEffects();

		if (_instance == null)
		{
			return null;
		}

		_instance.transform.SetParent(detector, false);

		// With the default disable=true the new instance starts hidden. Play passes false, so an
		// instance it creates is active straight away.
		if (disable)
		{
			_instance.gameObject.SetActive(false);
		}

		return _instance;
	}

	/// <summary>
	/// Plays the particles
	/// </summary>
	public static void Play()
	{
		if (_instance == null)
		{
			CreateEffects(false);
		}

		if (_instance == null)
		{
			return;
		}

		if (!_instance.gameObject.activeSelf)
		{
			_instance.gameObject.SetActive(true);
		}

		// Stop and Clear before Play restart the burst from empty, even if the previous burst is
		// still running.
		_instance._particles.Stop(true);
		_instance._particles.Clear(true);
		_instance._particles.Play(true);

        _instance._animator.SetTrigger("Play");

		AudioController.Instance.PlaySound("InGame_SpecialIngredientDrop", 1f, false, 0.1f, 0f, 1f, false, false, 0.2f);
	}
}
