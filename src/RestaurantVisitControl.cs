/*
 * Fills a friend's restaurant summary once, at Start, from the active RestaurantState: owner name,
 * avatar, rank badge, worth, level, celebrity visits and stars. Nothing is shown if the current
 * state is not a RestaurantState. The level text is also pushed to RestaurantLineDisplay.
 */
using UnityEngine;
using UnityEngine.UI;
using UserInterface.States;

public class RestaurantVisitControl : MonoBehaviour
{
    public Text restaurantValueText;
    public Text restaurantLevelText;
    public Text celebVisitsText;
    public Text starsEarnedText;
    public Text ownerNameText;
    public Image avatarImage;
    public Image rankImage;
    public Sprite[] rankImages;

    void Start()
    {
        var state = (UserInterface.System.StateMachine.State as RestaurantState);
        if(state == null)
        {
            return;
        }
        
        RestaurantBuilding.RestaurantData restaurant = state.Restaurant;
        FriendVisitInformation data = state.VisitInfo;

        ownerNameText.text = data.name;

        // Positions 1 to 3 pick rankImages 0 to 2, and anything above 3 hides the badge. A
        // position of 0 or below matches no case, so it keeps the existing sprite with the badge
        // visible.
        if(data.position > 3)
        {
            rankImage.gameObject.SetActive(false);
        }
        else
        {
            switch (data.position)
            {
                case 1:
                    rankImage.sprite = rankImages[0];
                    break;
                case 2:
                    rankImage.sprite = rankImages[1];
                    break;
                case 3:
                    rankImage.sprite = rankImages[2];
                    break;
            }
        }
        avatarImage.sprite = data.image;
        restaurantValueText.text = restaurant.worth.ToString();
        // The level is computed from the restaurant's worth rather than read from the visit data.
        restaurantLevelText.text = PatronQueue.GetLevel(restaurant.worth).ToString();
        celebVisitsText.text = data.celebVisits.ToString();
        starsEarnedText.text = data.stars.ToString();

        RestaurantLineDisplay.Instance.ChangeLineDisplayText(restaurantLevelText.text);
    }

    /// <summary>
    /// Data about the visited friend, carried by RestaurantState. Position is the rank used for the
    /// badge.
    /// </summary>
    public struct FriendVisitInformation
    {
        public string name;
        public int position;
        public Sprite image;
        public int stars;
        public int celebVisits;
    }
}
