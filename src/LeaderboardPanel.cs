/*
 * Fills one leaderboard row from a player's data and, when tapped, opens a visit to that player's
 * restaurant. FillLeaderboardInfo sets the name, level and place text, gathers the visit
 * information, and keeps the restaurant and the close callback. GoToRestaurant then closes the
 * popup, checks reachability and loads a restaurant state with that data.
 */
using System;
using LANTAVAN.Localization;
using LANTAVAN.Server;
using static LANTAVAN.Server.Core.LocalData.GameState;
using LANTAVAN.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.States;
using UserInterface.System;

public class LeaderboardPanel : MonoBehaviour
{
	public Text userName;

	public Text userWorth;

	public Text placeText;

	public Image userProfileImage;

	private RestaurantVisitControl.FriendVisitInformation friendInfo;

	private LANTAVAN.Server.Core.LocalData.GameState.Restaurant _restaurant;

	private Action _closePopup;

	public void FillLeaderboardInfo(SocialPlayer player, Action closePopup, int place = -1)
	{
		userName.text = player.User.Name;
		userWorth.text = string.Format(LocalizationMediator.Localize("leaderboardLevel"), PatronQueue.GetLevel(player.Data.Restaurant.Value));
		friendInfo.celebVisits = ((player.Data.Restaurant.CelebritiesVisited == null) ? 0 : player.Data.Restaurant.CelebritiesVisited.Count);
		// Places below 4 keep the row's existing place text; with the default of -1 no number is
		// written.
		if (place >= 4)
		{
			placeText.text = $"{place}.";
		}
		friendInfo.position = place;
		_restaurant = player.Data.Restaurant;
		_closePopup = closePopup;
		friendInfo.name = player.User.Name;
		FriendMediator.RetrieveProfilePicture(player.User, delegate(SocialModule.Result result, Texture2D img)
		{
			// The picture arrives through a callback, so it checks that the panel and image still
			// exist before assigning.
			if (!(this == null) && !(userProfileImage == null) && result.Succeeded && (bool)img)
			{
				userProfileImage.sprite = SpriteTools.SpriteFromTexture(img);
			}
		});
		// Copies whatever sprite the image holds now; a picture assigned later by the callback
		// does not reach friendInfo unless the callback has already run.
		friendInfo.image = userProfileImage.sprite;
		int totalStars = 0;
		// Sums every entry of the player's star list, e.g. 3, 2 and 1 give 6.
		for (int i = 0; i < player.Data.Stars.Count; i++)
		{
			totalStars += player.Data.Stars[i];
		}
		friendInfo.stars = totalStars;
	}

	public void GoToRestaurant()
	{
		if (_closePopup != null)
		{
			_closePopup();
		}
		Reachability.IsReachable(showDisplay: true);
		RestaurantBuilding.RestaurantData data = RestaurantStateAssistant.ConstructData(_restaurant.Configuration, _restaurant.Size, _restaurant.Value);
		StateMachine.LoadNewState(new RestaurantState(data, friendInfo));
		AnalyticsMediator.FireEvent("Restaurant:VisitFriends:Bot");
	}
}
