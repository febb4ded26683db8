/*
 * Tutorial sections checked in a level: the booster help button shows once any of them is done.
 * Each names the non-linear set that unlocks one of the in-game boosters.
 */
namespace Mediators.Tutorial
{
  public static class GameTutorialID
  {
    public const int Moves1_TutSection = TutorialData.UN_SPATULA;
    public const int Moves2_TutSection = TutorialData.UN_SWAP;
    public const int Jelly2_TutSection = TutorialData.UN_AIRDROP;
    public const int Time1_TutSection = TutorialData.UN_BLOWTORCH;
  }
}
