/*
 * Loops forever on decorative pieces: it gives every sprite a random destruction sprite from the
 * session's color mask, fires a random animation trigger, and then waits.
 */
using System.Collections;
using UnityEngine;

public class IngredientBob : MonoBehaviour
{
	public SpriteRenderer[] spriteObjs;
	public Animator animator;
	public AnimationClip[] animations;
    
	void Start ()
	{
		StartIngredientBob();
	}

	/// <summary>
	/// Each call starts another independent loop.
	/// </summary>
	public void StartIngredientBob()
	{
		StartCoroutine(CycleBobAnimations());
	}

	void RandomiseSprites()
	{
		for (int i = 0; i < spriteObjs.Length; i++)
		{
			int[] colorSet = SessionAssistant.main.colorMask;
			int rand = colorSet[Random.Range(0, colorSet.Length)];
			spriteObjs[i].sprite = MatchResources.Chips.GetDestructionSprite(rand);
		}
	}

	IEnumerator CycleBobAnimations()
	{
		// The integer overload excludes the maximum, so the first wait is 4 or 5 seconds.
		yield return new WaitForSeconds(Random.Range(4, 6));
		while (true)
		{
			RandomiseSprites();
			AnimationClip anim = animations[Random.Range(0, animations.Length)];
			// The Animator trigger must be named exactly like the clip.
			animator.SetTrigger(anim.name);
			// Waits for the clip to finish plus 6 to 8.5 seconds of rest.
			yield return new WaitForSeconds(anim.length + Random.Range(6f, 8.5f));
		}
	}
}
