// Stand-in of the web view plugin's WebViewObject: a component that keeps the loaded URL, its visibility and the callbacks given to Init; it shows nothing and never calls them.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    Action<string> onJS, onError, onLoaded;
    bool visible;
    public string url { get; private set; }

    public void Init(Action<string> cb, bool transparent, string ua, Action<string> err, Action<string> ld, bool enableWKWebView)
    {
        onJS = cb; onError = err; onLoaded = ld;
    }

    public void SetMargins(int left, int top, int right, int bottom) { }
    public void SetVisibility(bool v) { visible = v; }
    public bool GetVisibility() { return visible; }
    public void LoadURL(string url) { this.url = url; }
}
