namespace GARVINOR.Games.Gladiabots
{
    public static class Constants
    {
        // The human player; also the lowest player ID.
        public const int PLAYER_ID = 1;
    }
}
