/// <summary>
/// The forced update the server asks for: the versions it names and where the new apk is.
/// </summary>
public static class CoerceUpdate
{
    public static string DownLoadVersion;
    public static string DownLoadApkUrl;
}
