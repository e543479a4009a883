// Declared for the build; the Ads issue fills it.
public class nativeScenes : IAdLoad
{
    public void loadAd()
    {
    }

    public bool showNative(int showEnum)
    {
        return false;
    }

    public void cleanView()
    {
    }

    public AdPlatform get()
    {
        return default;
    }
}
