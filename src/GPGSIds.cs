/// <summary>
/// Exposes one leaderboard identifier as a compile-time constant, readable without an instance.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_totalhighscores = "YOUR_LEADERBOARD_ID";
}
