/*
 * A particle effect that plays when taken from a pool and returns itself once playback stops.
 * Returning also deactivates it, which halts these Update checks.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class PoolableParticle : PoolableMonoBehaviour
{
	[SerializeField]
	private ParticleSystem _particle;

	public ParticleSystem Particle
	{
		get
		{
			if (_particle == null)
			{
				_particle = GetComponent<ParticleSystem>();
			}
			return _particle;
		}
	}

	public override void Begin()
	{
		base.Begin();

		Particle.Stop(true);
		Particle.Clear(true);
		gameObject.SetActive(true);
		Particle.Play(true);
	}

	private void Update()
	{
		if (Particle.isPlaying)
		{
			return;
		}

		Return();
	}
}
