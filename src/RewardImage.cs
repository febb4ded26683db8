/*
 * Reward item showing the amount as text; a negative amount, the popup's default -1, hides the
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardImage : RewardItem {
	public Text text;
	public override void SetUp (int amount) {
        if (amount < 0) {
            text.enabled = false;
        }
        else {
            text.text = amount.ToString();
        }
	}
}
