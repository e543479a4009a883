// Declared for the build; the Downloads issue fills it.
public class DownLoadTool : UnityDoDesSingle<DownLoadTool>
{
    public void DownLoadInstall(string url)
    {
    }
}
