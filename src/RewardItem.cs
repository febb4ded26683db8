/*
 * Base for reward visuals; RewardControl calls SetUp with the popup's amount after instantiating.
 */
using UnityEngine;

public abstract class RewardItem : MonoBehaviour {


	public abstract void SetUp(int amount);

}
