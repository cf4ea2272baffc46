using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads assets and scenes from the asset bundles, which sit in the "Data" folder beside the
/// game. Kept across scenes.
/// </summary>
public class BaseLoader : MonoBehaviour
{
    public static BaseLoader instance;

    void Awake()
    {
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        AssetBundleManager.SetSourceAssetBundleDirectory(Path.Combine(AppContext.BaseDirectory, "Data"));
    }

    /// <summary>
    /// Run when the bundle loading screen opens: the tables, then the lobby's bundle.
    /// </summary>
    public IEnumerator StartBundleLoader()
    {
        yield return Loading.instance.bundleLoad.CheckVersion();
    }

    /// <summary>
    /// The callback gets the finished request; it is not called when the bundle lacks the asset.
    /// </summary>
    public IEnumerator Load(string assetBundleName, string assetName, Type type, Action<AssetBundleLoadAssetOperation> callback)
    {
        AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, type);
        yield return request;
        if (request.GetAsset<UnityEngine.Object>() != null)
            callback(request);
    }

    /// <summary>
    /// Fetches a scene's bundle, showing the progress on the open loading bar. The scene itself is
    /// opened later (Fantasy.ChangeScene), or here at once when isLoadLevel.
    /// </summary>
    public IEnumerator DownLoadLevel(string assetBundleName, string levelName, bool isLoadLevel)
    {
        AssetBundleLoadBundleOperation request = AssetBundleManager.LoadAssetBundleAsync(assetBundleName);
        while (!request.IsDone())
        {
            Loading.instance.setLoadingBar(request.progress);
            yield return null;
        }
        Loading.instance.setLoadingBar(1f);
        if (isLoadLevel)
            yield return SceneManager.LoadSceneAsync(levelName);
    }
}
