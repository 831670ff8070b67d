using ZucksAdNetwork;

/// <summary>
/// Zucks のインタースティシャル広告（InterAdArea に付ける）. GameManager calls Show() when the
/// interstitial countdown runs out.
/// </summary>
public class InterstitialAdZucks : ZucksAdNetworkInterstitial
{
}
