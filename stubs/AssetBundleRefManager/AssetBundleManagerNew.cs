// Stand-in for the game's second name for the asset-bundle reference cache: it unloads bundles from the same cache as AssetBundleRefManager.
public static class AssetBundleManagerNew
{
    public static void Unload(string path, int version, bool allObjects)
    {
        AssetBundleRefManager.Unload(path, version, allObjects);
    }
}
