// Stand-in for the outside ad plug-in: it shows nothing and counts the interstitials asked for.
namespace AdmobAdLib
{
    /// <summary>Named by a using in the mission scripts; the plug-in's entry point is AdmobAd.</summary>
    public static class AdmobAdPackage { }
}

public class AdmobAd
{
    static readonly AdmobAd instance = new AdmobAd();
    public int interstitialsAsked;

    public static AdmobAd Instance()
    {
        return instance;
    }

    public void LoadInterstitialAd()
    {
        interstitialsAsked++;
    }
}
