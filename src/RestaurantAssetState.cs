/// <summary>
/// Lists the display and purchase states of a restaurant asset; Purchasable is the zero default.
/// </summary>
public enum RestaurantAssetState
{
  //in shop, available
  Purchasable,

  //in shop, but not purchasable
  Locked,

  //on screen but not buildable
  Obscured,

  //not showing at all
  Invisible,

  //done building this chingadera
  Owned
}
