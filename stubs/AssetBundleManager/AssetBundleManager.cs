// Replacement of Unity's asset-bundle manager: loads each bundle once from the source folder and keeps it.
// Bundles are folders on this machine, so every load is done by the time it is asked for.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public static class AssetBundleManager
{
    static string sourceDirectory = string.Empty;
    static readonly Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();

    public static void SetSourceAssetBundleDirectory(string path)
    {
        sourceDirectory = path;
        loadedBundles.Clear();
    }

    public static AssetBundle GetLoadedAssetBundle(string assetBundleName)
    {
        AssetBundle bundle;
        loadedBundles.TryGetValue(assetBundleName, out bundle);
        return bundle;
    }

    public static AssetBundleLoadBundleOperation LoadAssetBundleAsync(string assetBundleName)
    {
        AssetBundle bundle = GetLoadedAssetBundle(assetBundleName);
        if (bundle == null)
        {
            bundle = AssetBundle.LoadFromFile(Path.Combine(sourceDirectory, assetBundleName));
            loadedBundles[assetBundleName] = bundle;
        }
        return new AssetBundleLoadBundleOperation(bundle);
    }

    public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
    {
        AssetBundle bundle = LoadAssetBundleAsync(assetBundleName).assetBundle;
        Object asset = bundle.LoadAsset(assetName, type);
        if (asset == null)
            Debug.LogError("There is no asset with name \"" + assetName + "\" in " + assetBundleName);
        return new AssetBundleLoadAssetOperation(asset);
    }
}
