// Stand-in of the web view plugin's WebViewObject: a component that keeps the loaded URL and its visibility; it shows
// nothing, so the page never calls back.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    bool visible;
    public string url { get; private set; }

    public void Init(Action<string> cb, bool transparent, string ua, Action<string> err, Action<string> ld, bool enableWKWebView) { }

    public void SetMargins(int left, int top, int right, int bottom) { }
    public void SetVisibility(bool v) { visible = v; }
    public void LoadURL(string url) { this.url = url; }
}
