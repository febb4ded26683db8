/// <summary>
/// Lists the bomb power-up kinds; SimpleBomb is the zero default value.
/// </summary>
public enum Powerup
{
	SimpleBomb,
	CrossBomb,
	ColorBomb,
	HorizontalBomb,
	VerticalBomb,
    WildBomb,
    StrikeBomb,
    CoconutBomb
}
