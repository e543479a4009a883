// Declared for the build; the Ads issue fills it.
public interface IAdLoad
{
    void loadAd();
}
