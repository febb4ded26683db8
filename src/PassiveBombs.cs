/*
 * Start-level booster selection: while Active, SessionAssistant puts a line bomb each way and a
 * swirl bomb on the board when the level starts, using up one booster from the player's stock.
 */
public static class PassiveBombs
{
    public static bool Active;
}
