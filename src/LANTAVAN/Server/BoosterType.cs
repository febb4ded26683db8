/*
 * Eight booster kinds numbered 0 to 7, Airdrop first and Blowtorch last.
 */
namespace LANTAVAN.Server
{
  public enum BoosterType
  {
    Airdrop = 0,
    Multi = 1,
    Pot = 2,
    Spatula = 3,
    Swap = 4,
    Firework = 5,
    Matchbox = 6,
    Blowtorch = 7
  }
}
