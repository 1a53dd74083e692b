
/// <summary>
/// Store and leaderboard ids. The real ids are not known here: these are placeholders.
/// </summary>
public class Const {
	public const string LEADER_BOARD_ID = "leaderboard";
	public const string appid = "0";
	public const string AndroidBuddleId = "com.example.game";
}
