/*
 * Starts a friend invite and reports every outcome to analytics, recording successes as a social
 * invite.
 */
using UnityEngine;

public class InviteFriendsPanel : MonoBehaviour
{
	public void InviteFriends()
	{
		FriendMediator.InviteFriends(delegate(SocialModule.Result result)
		{
			if (result.Succeeded)
			{
				AnalyticsMediator.FireSocialInvite("Ranks");
			}
			AnalyticsMediator.FireEvent("Social:Invite:Ranks-" + (result.Succeeded ? "Succeeded" : "Failed"));
		});
	}
}
