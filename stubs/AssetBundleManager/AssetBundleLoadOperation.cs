// Replacement of Unity's asset-bundle manager: the load operations, yielded by coroutines until done.
using System.Collections;
using UnityEngine;

public abstract class AssetBundleLoadOperation : IEnumerator
{
    public object Current { get { return null; } }
    public bool MoveNext() { return !IsDone(); }
    public void Reset() { }

    public abstract bool IsDone();
    public float progress { get { return IsDone() ? 1f : 0f; } }
}

public class AssetBundleLoadBundleOperation : AssetBundleLoadOperation
{
    public readonly AssetBundle assetBundle;
    public AssetBundleLoadBundleOperation(AssetBundle assetBundle) { this.assetBundle = assetBundle; }
    public override bool IsDone() { return true; }
}

public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
{
    readonly Object asset;
    public AssetBundleLoadAssetOperation(Object asset) { this.asset = asset; }
    /// <summary>
    /// Done at once, whereas the manager's real asset operation is done only when its asynchronous
    /// load finishes.
    /// </summary>
    public override bool IsDone() { return true; }
    public T GetAsset<T>() where T : Object { return asset as T; }
}
