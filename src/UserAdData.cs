/// <summary>
/// The player's ad attribution data from the server, handed to the ad SDK with each load.
/// </summary>
public static class UserAdData
{
    public static string aid = "";
    public static string group = "";
    public static bool promotion;
    public static bool wechat_binded;
}
