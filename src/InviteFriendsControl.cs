/*
 * Starts a friend invite and closes the popup once the invite call reports back, whatever the
 * result.
 */
using UnityEngine;

public class InviteFriendsControl : AnimatedPopupControl
{
	public void Invite()
	{
		FriendMediator.InviteFriends(delegate
		{
			Close();
		});
	}
}
