/// <summary>
/// Holds static settings: a game id and key, two update host names, a testable flag and a channel
/// id.
/// </summary>
public class DolphinConstants
{
	public static int GAME_ID = 0;
	public static string GAME_KEY = "YOUR_GAME_KEY";
	public static string PRE_UPDATE_URL = "pre-download.2.YOUR_GAME_ID.gcloudcs.com";
	public static string UPDATE_URL = "download.1.YOUR_GAME_ID.gcloudcs.com";
    public static bool TESTABLE = true;
    public static uint CHANNEL_ID = 33513;
}
