/*
 * Builds a one-off bundle sized to the current level profile and session state. CreateProduct maps
 * an offer index to extension amounts and boosters, adds a moves, time or burner extension only
 * when the player is short of it, and prices the bundle in Premium currency through GetOfferPrice.
 * The contents are constructed in place with empty price tables instead of being looked up. The
 * bundle gets no expiration causes, so the inherited IsPurchased always returns false.
 */
using System.Collections.Generic;
using UnityEngine;
using LANTAVAN.Server.Core;
using LANTAVAN.AssetLibrary;
using LANTAVAN;
using Purchasing;

public partial class LoseOfferProduct : GroupedProduct
{
    /// <summary>
    /// A bundle of ready-made products that never counts as owned, so it can be offered again.
    /// </summary>
    public LoseOfferProduct(string id, string name, List<Product> contents, Dictionary<Currency, int> prices) : base(id, name, null, prices, new List<DealExpiration>(), System.TimeSpan.Zero)
    {
        // The base constructor received null contents, so its list is empty and the ready-made
        // products replace it; the caller's list itself is kept, not copied.
        products = contents;
    }

    /// <summary>
    /// Offer indexes 0 to 6 have their own contents; any other value, negative ones included, falls
    /// to the default branch with the largest amounts.
    /// </summary>
    public static LoseOfferProduct CreateProduct(int offer)
    {
        List<Product> products = new List<Product>();

        //Get current profile for player
        LevelProfile profile = MatchMediator.CurrentProfile;

        int movesToAdd, timeToAdd;
        string productId, productName;

        // The price is fixed before contents are chosen, so it does not change with which
        // extensions end up in the bundle.
        int priceForProduct = GetOfferPrice(offer, profile);

        // Cases 0 to 5 use 5 moves and 15 seconds, case 6 uses 15 and 45. Boosters: 1 adds the
        // line booster, 2 the pot, 3 both, 4 firework or matchbox by target, 5 pot and multi, 6
        // line plus firework or matchbox, and 0 none.
        switch (offer)
        {
            case 0:
                //White Offer
                movesToAdd  = 5;
                timeToAdd   = 15;

                // Example: on a moves-limited level with 3 moves left this adds hb.extend.moves.5;
                // with 5 or more left no moves extension is added.
                if (NeedsMovesProduct(movesToAdd, profile))
                {
                    products.Add(GetMoveProduct(movesToAdd));
                }

                if (NeedsTimeProducts(timeToAdd, profile))
                {
                    products.Add(GetTimeProduct(timeToAdd));
                }

                // The burner check ignores the level's limitation, so one bundle can hold both a
                // moves or time extension and a burner extension.
                if (NeedsBurnerProduct(movesToAdd))
                {
                    products.Add(GetBurnerProduct(movesToAdd));
                }

                break;
            case 1:
                //Yellow(single)
                movesToAdd  = 5;
                timeToAdd   = 15;

                if (NeedsMovesProduct(movesToAdd, profile))
                {
                    products.Add(GetMoveProduct(movesToAdd));
                }

                if (NeedsTimeProducts(timeToAdd, profile))
                {
                    products.Add(GetTimeProduct(timeToAdd));
                }

                if (NeedsBurnerProduct(movesToAdd))
                {
                    products.Add(GetBurnerProduct(movesToAdd));
                }

                products.Add(GetBooster1Product(profile.target));

                break;
            case 2:
                //Red(Single)
                movesToAdd  = 5;
                timeToAdd   = 15;

                if (NeedsMovesProduct(movesToAdd, profile))
                {
                    products.Add(GetMoveProduct(movesToAdd));
                }

                if (NeedsTimeProducts(timeToAdd, profile))
                {
                    products.Add(GetTimeProduct(timeToAdd));
                }

                if (NeedsBurnerProduct(movesToAdd))
                {
                    products.Add(GetBurnerProduct(movesToAdd));
                }

                products.Add(GetBooster2Product(profile.target));
                break;
            case 3:
                //Yellow + Red
                movesToAdd  = 5;
                timeToAdd   = 15;

                if (NeedsMovesProduct(movesToAdd, profile))
                {
                    products.Add(GetMoveProduct(movesToAdd));
                }

                if (NeedsTimeProducts(timeToAdd, profile))
                {
                    products.Add(GetTimeProduct(timeToAdd));
                }

                if (NeedsBurnerProduct(movesToAdd))
                {
                    products.Add(GetBurnerProduct(movesToAdd));
                }

                products.Add(GetBooster1Product(profile.target));
                products.Add(GetBooster2Product(profile.target));

                break;
            case 4:
                //Purple(Single)
                movesToAdd  = 5;
                timeToAdd   = 15;

                if (NeedsMovesProduct(movesToAdd, profile))
                {
                    products.Add(GetMoveProduct(movesToAdd));
                }

                if (NeedsTimeProducts(timeToAdd, profile))
                {
                    products.Add(GetTimeProduct(timeToAdd));
                }

                if (NeedsBurnerProduct(movesToAdd))
                {
                    products.Add(GetBurnerProduct(movesToAdd));
                }

                products.Add(GetBooster3Product(profile.target));
                break;
            case 5:
                //Red + Purple
                movesToAdd  = 5;
                timeToAdd   = 15;

                if (NeedsMovesProduct(movesToAdd, profile))
                {
                    products.Add(GetMoveProduct(movesToAdd));
                }

                if (NeedsTimeProducts(timeToAdd, profile))
                {
                    products.Add(GetTimeProduct(timeToAdd));
                }

                if (NeedsBurnerProduct(movesToAdd))
                {
                    products.Add(GetBurnerProduct(movesToAdd));
                }

                products.Add(GetBooster2Product(profile.target));
                products.Add(GetBooster4Product(profile.target));

                break;
            case 6:
                //Yellow + Purple
                movesToAdd  = 15;
                timeToAdd   = 45;

                if (NeedsMovesProduct(movesToAdd, profile))
                {
                    products.Add(GetMoveProduct(movesToAdd));
                }

                if (NeedsTimeProducts(timeToAdd, profile))
                {
                    products.Add(GetTimeProduct(timeToAdd));
                }

                if (NeedsBurnerProduct(movesToAdd))
                {
                    products.Add(GetBurnerProduct(movesToAdd));
                }

                products.Add(GetBooster1Product(profile.target));
                products.Add(GetBooster3Product(profile.target));

                break;
            // Reached by any offer such as 7 or -1, giving 50 moves, 150 seconds and three
            // boosters: pot, multi and firework.
            default:
                //presale | return something v. expensive

                movesToAdd  = 50;
                timeToAdd   = 150;

                if (NeedsMovesProduct(movesToAdd, profile))
                {
				    products.Add(GetMoveProduct(movesToAdd));
                }

                if (NeedsTimeProducts(timeToAdd, profile))
                {
                    products.Add(GetTimeProduct(timeToAdd));
                }

                if (NeedsBurnerProduct(movesToAdd))
                {
                    products.Add(GetBurnerProduct(movesToAdd));
                }

                products.Add(GetBooster2Product(profile.target));
                products.Add(GetBooster4Product(profile.target));
                products.Add(GetBooster5Product(profile.target));
                break;
        }

        // Id and name carry the offer index, so offer 3 becomes hb.lose.offer.3 named LoseOffer3.
        productId   = string.Format("hb.lose.offer.{0}", offer);
        productName = string.Format("LoseOffer{0}", offer);

        // The bundle's only price is in Premium currency; the contents keep their empty price
        // tables.
        return new LoseOfferProduct(productId, productName, products, new Dictionary<Currency, int>
		{
			{ Currency.Premium,  priceForProduct }
		});
    }


    /// <summary>
    /// Loads each content's prefab from Resources by product id and skips ids with no prefab, so
    /// the list can be shorter than the contents.
    /// </summary>
    public List<GameObject> GetIconSet()
    {
        List<GameObject> icons = new List<GameObject>();

        for (int i = 0; i < products.Count; i++)
        {
            GameObject ret = Resources.Load<GameObject>(products[i].Id); ;
            if (ret != null)
            {
                icons.Add(ret);
            }
        }

        return icons;
    }

    /// <summary>
    /// True only on a moves-limited level whose remaining moves are below the amount; on any other
    /// limitation it is false.
    /// </summary>
    private static bool NeedsMovesProduct(int amount, LevelProfile profile)
    {
        if (profile.limitation == Limitation.Moves && SessionAssistant.main.MovesRemaining < amount)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same test for time-limited levels against timeLeft: 10 seconds left with a threshold of 15
    /// adds a time extension, 15 or more does not.
    /// </summary>
    private static bool NeedsTimeProducts(int amount, LevelProfile profile)
    {
        if (profile.limitation == Limitation.Time && SessionAssistant.main.timeLeft < amount)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses Unity's object truth test on the session before asking for the lowest burner, so with
    /// no session no burner extension is added.
    /// </summary>
    private static bool NeedsBurnerProduct(int moveAmount)
    {
        return SessionAssistant.main && SessionAssistant.main.ReturnLowestBurner() < moveAmount;
    }

    /// <summary>
    /// The id is built from the amount, e.g. 5 moves gives hb.extend.moves.5, and serves as the
    /// name as well; burner and time ids follow the same pattern.
    /// </summary>
    private static Product GetMoveProduct(int moves)
    {
        string productId = string.Format("hb.extend.moves.{0}", moves);
        return new MoreMovesProduct(productId, productId, new Dictionary<Currency, int>{}, moves);
    }

    private static Product GetBurnerProduct(int moves)
    {
        string productId = string.Format("hb.extend.burner.{0}", moves);
        return new MoreBurnerMovesProduct(productId, productId, new Dictionary<Currency, int>{}, moves);
    }

    private static Product GetTimeProduct(int seconds)
    {
        string productId = string.Format("hb.extend.time.{0}", seconds);
        return new MoreTimeProduct(productId, productId, new Dictionary<Currency, int>{}, seconds);
    }

    /// <summary>
    /// Picks a vertical or horizontal bomb with equal odds each time it runs, so two builds of the
    /// same offer can hold different line boosters.
    /// </summary>
    private static Product GetBooster1Product(FieldTarget target)
    {
        string productName = "hb.powerup.line.1";
        Powerup powerup = Random.value > 0.5f ? Powerup.VerticalBomb : Powerup.HorizontalBomb;
        return new AddPowerupProduct(productName, productName, powerup, new Dictionary<Currency, int>{}, 1);
    }

    private static Product GetBooster2Product(FieldTarget target)
    {
        string productName = "hb.powerup.pot.1";
        return new AddPowerupProduct(productName, productName, Powerup.WildBomb, new Dictionary<Currency, int>{}, 1);
    }

    /// <summary>
    /// Jelly and Block targets get the firework (StrikeBomb); every other target gets the matchbox
    /// (CoconutBomb).
    /// </summary>
    private static Product GetBooster3Product(FieldTarget target)
    {
        switch(target)
        {
            case FieldTarget.Jelly:
            case FieldTarget.Block:
                string productNameFirework = "hb.powerup.firework.1";
                return new AddPowerupProduct(productNameFirework, productNameFirework, Powerup.StrikeBomb, new Dictionary<Currency, int>{}, 1);
            default://The rest can use coconut
                string productNameCoconut = "hb.powerup.matchbox.1";
                return new AddPowerupProduct(productNameCoconut, productNameCoconut, Powerup.CoconutBomb, new Dictionary<Currency, int>{}, 1);
        }
    }

    /// <summary>
    /// Grants a simple bomb plus one randomly oriented line bomb, both inside a single
    /// MultiPowerupProduct.
    /// </summary>
    private static Product GetBooster4Product(FieldTarget target)
    {
        string productName = "hb.powerup.multi.1";
        List<Powerup> powerups = new List<Powerup>{ Powerup.SimpleBomb, Random.value > 0.5f ? Powerup.VerticalBomb : Powerup.HorizontalBomb };
        return new MultiPowerupProduct(productName, productName, powerups, new Dictionary<Currency, int>{}, 1);
    }

    /// <summary>
    /// Same id and powerup as the firework branch of GetBooster3Product, whatever the target.
    /// </summary>
    private static Product GetBooster5Product(FieldTarget target)
    {
        string productName = "hb.powerup.firework.1";
        return new AddPowerupProduct(productName, productName, Powerup.StrikeBomb, new Dictionary<Currency, int>{}, 1);
    }

    /// <summary>
    /// Time-limited levels share one table for all targets; otherwise the table depends on the
    /// target. Example: offer 3 on a moves level with a Jelly target costs 32, while offer 3 on a
    /// time level costs 25.
    /// </summary>
    private static int GetOfferPrice(int offer, LevelProfile profile)
    {
        // Only offers 0 to 4 are listed here, so offers 5, 6 and every other index cost 30.
        if (profile.limitation == Limitation.Time)
        {
            switch (offer)
            {
                case 0:
                    return 9;
                case 1:
                    return 15;
                case 2:
                    return 23;
                case 3:
                    return 25;
                case 4:
                    return 28;
                default:
                    return 30;
            }
        }
        else
        {
            switch (profile.target)
            {
                case FieldTarget.Jelly:
                case FieldTarget.Block:
                    // Jelly and Block list offers up to 6: offer 6 costs 39 and any later index
                    // falls back to 38.
                    switch (offer)
                    {
                        case 0:
                            return 10;
                        case 1:
                            return 16;
                        case 2:
                            return 25;
                        case 3:
                            return 32;
                        case 4:
                            return 36;
                        case 5:
                            return 38;
                        case 6:
                            return 39;
                        default:
                            return 38;
                    }
                // SugarDrop and the remaining targets list offers 0 to 4 only, so offers 5 and 6
                // take the default price of 38.
                case FieldTarget.SugarDrop:
                    switch (offer)
                    {
                        case 0:
                            return 10;
                        case 1:
                            return 16;
                        case 2:
                            return 25;
                        case 3:
                            return 32;
                        case 4:
                            return 35;
                        default:
                            return 38;
                    }
                default:
                    switch (offer)
                    {
                        case 0:
                            return 10;
                        case 1:
                            return 15;
                        case 2:
                            return 24;
                        case 3:
                            return 32;
                        case 4:
                            return 35;
                        default:
                            return 38;
                    }
            }
        }
    }
}
