// Stand-in for the asset-bundle reference cache: a bundle file is loaded once per path and version and handed out again until it is unloaded.
using System.Collections.Generic;
using UnityEngine;

public static class AssetBundleRefManager
{
    static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

    static string Key(string path, int version)
    {
        return path + "@" + version;
    }

    public static AssetBundle getAssetBundle(string path, int version)
    {
        string key = Key(path, version);
        if (bundles.TryGetValue(key, out AssetBundle bundle) && bundle)
        {
            return bundle;
        }
        bundle = AssetBundle.LoadFromFile(path);
        if (bundle == null)
        {
            bundles.Remove(key);
            return null;
        }
        bundles[key] = bundle;
        return bundle;
    }

    public static bool hasAssetBundle(string path, int version)
    {
        return bundles.TryGetValue(Key(path, version), out AssetBundle bundle) && bundle;
    }

    public static void Unload(string path, int version, bool allObjects)
    {
        string key = Key(path, version);
        if (bundles.TryGetValue(key, out AssetBundle bundle))
        {
            if (bundle)
            {
                bundle.Unload(allObjects);
            }
            bundles.Remove(key);
        }
    }
}
