/*
 * Consumable products whose Apply grants an in-match benefit: extra moves, extra time or burner
 * moves through MatchMediator, or powerups placed through FieldAssistant.main.
 */
using System.Collections.Generic;
using UnityEngine;
using Purchasing;

public class MoreMovesProduct:ConsumableProduct{
	public MoreMovesProduct(
        string id, 
        string name,
        Dictionary<Currency, int> prices, 
        int amount) : base(id, name, prices, amount)
    {
        
    }

	public override void Apply()
    {
        // Amount is the consumable quantity, so a product built with 5 adds 5 moves.
        MatchMediator.AddMoreMoves(Amount);
	}
}

public class MoreTimeProduct : ConsumableProduct{
	public MoreTimeProduct(
        string id, 
        string name,
        Dictionary<Currency, int> prices, 
        int amount) : base(id, name, prices, amount)
    {
        
    }

	public override void Apply()
    {
        MatchMediator.AddMoreTime(Amount);
	}
}

public class MoreBurnerMovesProduct : ConsumableProduct{
	public MoreBurnerMovesProduct(
        string id, 
        string name,
        Dictionary<Currency, int> prices, 
        int amount) : base(id, name, prices, amount)
    {
        
    }

	public override void Apply()
    {
        MatchMediator.AddBurners(Amount);
	}
}

#region Add Powerup Booster effect
public class AddPowerupProduct:ConsumableProduct{
	private Powerup _powerup;

	public AddPowerupProduct(
        string id, 
        string name, 
        Powerup powerup,
        Dictionary<Currency, int> prices, 
        int amount) : base(id, name, prices, amount)
    {
		_powerup = powerup;
	}

	public override void Apply ()
    {
        // With no active field the call returns and grants nothing; no powerup is kept for later.
        if(FieldAssistant.main == null)
        {
			return;
		}

		// The single powerup is added Amount times, so an Amount of 0 or less adds none.
		for(int i = 0; i < Amount; i ++)
        {
			FieldAssistant.main.AddPowerup(_powerup);
		}
	}
}

public class MultiPowerupProduct : ConsumableProduct
{
	private List<Powerup> _powerup;

	public MultiPowerupProduct(
        string id, 
        string name, 
        List<Powerup> powerups,
        Dictionary<Currency, int> prices, 
        int amount) : base(id, name, prices, amount)
    {
		_powerup = powerups;
	}

	public override void Apply ()
    {
        if(FieldAssistant.main == null)
        {
			return;
		}
			
		// Each listed powerup is added once whatever Amount is, so the two-entry multi booster
		// from the lose offer adds two powerups.
		for(int i = 0; i < _powerup.Count; i ++)
        {
			FieldAssistant.main.AddPowerup(_powerup[i]);
		}
	}
}
#endregion Add Powerup Booster Effect
