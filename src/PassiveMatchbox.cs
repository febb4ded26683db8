/*
 * Start-level booster selection: while Active, SessionAssistant puts a matchbox (coconut bomb) on the board when the
 * level starts, using up one booster from the player's stock.
 */
public static class PassiveMatchbox
{
    public static bool Active;
}
