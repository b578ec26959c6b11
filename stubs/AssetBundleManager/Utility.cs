// Stand-in for the AssetBundleManager sample's Utility: the folder name bundles are built under for the running platform.
using UnityEngine;

namespace AssetBundles
{
    public static class Utility
    {
        public static string GetPlatformName()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    return "StandaloneWindows";
                case RuntimePlatform.OSXEditor:
                    return "StandaloneOSX";
                default:
                    return Application.platform.ToString();
            }
        }
    }
}
