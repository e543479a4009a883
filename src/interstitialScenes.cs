// Declared for the build; the Ads issue fills it.
public class interstitialScenes : IAdLoad
{
    public void loadAd()
    {
    }

    public bool isReady()
    {
        return false;
    }

    public void showInterstitialAd()
    {
    }
}
