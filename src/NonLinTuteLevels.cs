/*
 * Indexes of the non-linear tutorial sets that unlock the in-game booster buttons.
 */
public static class NonLinTuteLevels
{
  public const int SpatulaLevel = Mediators.Tutorial.TutorialData.UN_SPATULA;
  public const int SwapLevel = Mediators.Tutorial.TutorialData.UN_SWAP;
  public const int AirdropLevel = Mediators.Tutorial.TutorialData.UN_AIRDROP;
  public const int BlowTorchLevel = Mediators.Tutorial.TutorialData.UN_BLOWTORCH;
}
