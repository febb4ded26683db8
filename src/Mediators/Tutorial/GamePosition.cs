/*
 * Game screens and moments a tutorial step can be tied to, numbered 0 to 13 with Any last.
 */
namespace Mediators.Tutorial
{
  public enum GamePosition
  {
    Landing = 0,
    GameStart = 1,
    InGame = 2,
    PostGame = 3,
    Restaurant = 4,
    Celeb = 5,
    WinPopup = 6,
    SpecialDropped = 7,
    PostRegionChange = 8,
    RestaurantFromCelebWall = 9,
    RestaurantFromCelebPopup = 10,
    Title = 11,
    Transfer = 12,
    Any = 13
  }
}
