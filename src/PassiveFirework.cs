/*
 * Start-level booster selection: while Active, SessionAssistant puts a firework (strike bomb) on the board when the
 * level starts, using up one booster from the player's stock.
 */
public static class PassiveFirework
{
    public static bool Active;
}
