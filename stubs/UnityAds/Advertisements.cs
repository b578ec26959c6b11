// Stand-in for Unity Ads: the game only imports the namespace, so it holds no public type.
namespace UnityEngine.Advertisements
{
    internal static class AdvertisementsNamespace
    {
    }
}
