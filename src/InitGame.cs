using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 來自初始化場景
/// </summary>
public class InitGame : MonoBehaviour 
{

    void Start()
    {
        // The frame rate the game is drawn at; G5's reels move by it.
        Application.targetFrameRate = 60;
        // Drops the persistent managers so scene 1 builds them afresh.
        Destroy(GameObject.Find("Fantasy"));
        Destroy(GameObject.Find("AssetBundleManager"));
        // Waits 2 seconds before loading scene 1.
        Invoke("loadScene", 2);
    }

    private void loadScene() {
        SceneManager.LoadScene(1);
    }

    void Update(){
    }

    void OnDestroy() {
        // Runs when this object is torn down by the scene change, freeing assets left over from
        // the previous session.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
