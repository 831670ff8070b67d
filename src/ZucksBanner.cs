/*
 * Subclasses ZucksAdNetworkBanner and calls its Show method when Unity runs Start.
 */
using ZucksAdNetwork;

public class ZucksBanner : ZucksAdNetworkBanner
{
    public ZucksBanner()
    {
    }

    private void Start()
    {
        Show();
    }
}
