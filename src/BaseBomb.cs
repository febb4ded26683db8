/*
 * Base for bomb chips: Init tints the sprite from the chip id, stamps the chip type and the
 * current event count, plays a creation sound and starts the idle particles. The matching flag
 * keeps a shared session counter in step, and it is cleared both when the chip is returned and
 * when it is destroyed.
 */
using UnityEngine;
using UnityEngine.Serialization;

[RequireComponent(typeof(Chip))] 
public abstract class BaseBomb : ChipDestroyable
{
	protected Chip chip;
	protected int birth;
	protected bool mMatching = false;

	[FormerlySerializedAs("spriteRenderOverride")] 
	public SpriteRenderer spriteRenderer;
	public ParticleSystem passiveParticles;
	public ParticleSystem explosiveParticles;

	protected bool matching
	{
		get{ return mMatching; }
		set
		{
			// The early return means each bomb adds at most one to the shared matching count, so
			// clearing the flag twice never lowers the count twice.
			if(value == mMatching) return;
			mMatching = value;
			if(mMatching)
			{
				SessionAssistant.main.matching++;
			}
			else
			{
				SessionAssistant.main.matching--;
			}
		}
	}

	protected abstract string BombType { get; }

	protected abstract string CreationSound { get; }

	public override void OnChipReturn ()
	{
		base.OnChipReturn();
		matching = false;
	}

	void OnDestroy()
	{
		matching = false;
	}

	public virtual void Init(int id)
	{
		if (chip == null) chip = GetComponent<Chip>();
		chip.id = id;
		if(spriteRenderer != null)
		{ 
			spriteRenderer.sprite = MatchResources.Chips.GetSprite(id);
		}
		chip.chipType = BombType;
		birth = SessionAssistant.main.eventCount;
		PlayInitSound();
		if(passiveParticles != null)
		{
			passiveParticles.Play();
		}
	}

	private void PlayInitSound()
	{
		if(!SessionAssistant.main)
			return;

		if(SessionAssistant.main.BurningBombs)
		{
			AudioController.Instance.PlaySound("BonusBoosterSpawning");
		}
		else
		{
			AudioController.Instance.PlaySound(CreationSound, 1f, true);
		}
	}
}
