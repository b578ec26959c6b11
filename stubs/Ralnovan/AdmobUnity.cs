// Stand-in for the publisher's AdMob wrapper: the game only imports the namespace, so it holds no public type.
namespace Ralnovan.AdmobUnity
{
    internal static class AdmobUnityNamespace
    {
    }
}
