// Stand-in for the Zucks Ad Network Unity plug-in's banner and interstitial components (no ad network here):
// they record what was shown and hidden.
using UnityEngine;

namespace ZucksAdNetwork
{
    public class ZucksAdNetworkBanner : MonoBehaviour
    {
        public bool IsShown;
        public int ShowCount;
        public int HideCount;

        public void Show()
        {
            IsShown = true;
            ShowCount++;
        }

        public void Hide()
        {
            IsShown = false;
            HideCount++;
        }
    }

    public class ZucksAdNetworkInterstitial : MonoBehaviour
    {
        public int ShownCount;

        public void Show()
        {
            ShownCount++;
        }
    }
}
