/*
 * Start-level booster selection: while Active, SessionAssistant puts a pot (wild bomb) on the board when the
 * level starts, using up one booster from the player's stock.
 */
public static class PassiveWild
{
    public static bool Active;
}
