// Stands in for the unity-webview plug-in's WebViewObject: a web view is a renderer, so this only holds what it is told and reports it back.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class WebViewObject : MonoBehaviour
{
    private Action<string> mOnJS;
    private Action<string> mOnError;
    private Action<string> mOnHttpError;
    private Action<string> mOnStarted;
    private Action<string> mOnHooked;
    private Action<string> mOnLoaded;
    private bool mVisibility;
    private bool mAlertDialogEnabled = true;
    private bool mScrollBounceEnabled = true;
    private readonly Dictionary<string, string> mCustomHeaders = new Dictionary<string, string>();
    private readonly Dictionary<string, string> mCookies = new Dictionary<string, string>();

    public bool Transparent { get; private set; }
    public bool Zoom { get; private set; }
    public string UserAgent { get; private set; }
    public int Radius { get; private set; }
    public bool Separated { get; private set; }
    public int SizePercent { get; private set; }
    public bool ForcedLandscape { get; private set; }
    public bool CacheMode { get; private set; }
    public int[] Margins { get; private set; } = new int[4];
    public bool MarginsRelative { get; private set; }
    public Vector2 Center { get; private set; }
    public Vector2 Scale { get; private set; }
    public bool ScrollbarsVisibility { get; private set; }
    public bool CameraAccess { get; private set; }
    public bool MicrophoneAccess { get; private set; }
    public string Url { get; private set; }
    public string Html { get; private set; }
    public string BaseUrl { get; private set; }
    public List<string> EvaluatedScripts { get; } = new List<string>();
    public string BasicAuthUser { get; private set; }
    public string BasicAuthPassword { get; private set; }
    public int TextZoom { get; private set; } = 100;
    public string AllowPattern { get; private set; }
    public string DenyPattern { get; private set; }
    public string HookPattern { get; private set; }

    public bool IsKeyboardVisible { get; set; }

    /// <summary>
    /// No native web view exists on this host.
    /// </summary>
    public static bool IsWebViewAvailable()
    {
        return false;
    }

    public void Init(Action<string> cb = null, Action<string> err = null, Action<string> httpErr = null, Action<string> started = null, Action<string> hooked = null, Action<string> ld = null,
        bool transparent = false, bool zoom = true, string ua = "", int radius = 0, bool separated = false, int sizePercent = 0, bool forcedlandscape = true, bool cacheMode = false)
    {
        // Only the callbacks and settings are stored and no native view is made, so each callback
        // runs only when one of the Call methods below is invoked directly.
        mOnJS = cb;
        mOnError = err;
        mOnHttpError = httpErr;
        mOnStarted = started;
        mOnHooked = hooked;
        mOnLoaded = ld;
        Transparent = transparent;
        Zoom = zoom;
        UserAgent = ua;
        Radius = radius;
        Separated = separated;
        SizePercent = sizePercent;
        ForcedLandscape = forcedlandscape;
        CacheMode = cacheMode;
    }

    public void Setup(Action<string> cb, bool transparent, string ua, Action<string> ld, Action<string> started, Action<string> err, bool zoom, int radius,
        Action<string> httpErr, Action<string> hooked, bool separated = false, int sizePercent = 0, bool forcedlandscape = true, bool cacheMode = false)
    {
        Init(cb, err, httpErr, started, hooked, ld, transparent, zoom, ua, radius, separated, sizePercent, forcedlandscape, cacheMode);
    }

    public void SetCenterPositionWithScale(Vector2 center, Vector2 scale)
    {
        Center = center;
        Scale = scale;
    }

    public void SetMargins(int left, int top, int right, int bottom, bool relative = false)
    {
        Margins = new[] { left, top, right, bottom };
        MarginsRelative = relative;
    }

    public void SetVisibility(bool v)
    {
        mVisibility = v;
    }

    public bool GetVisibility()
    {
        return mVisibility;
    }

    public void SetScrollbarsVisibility(bool visibility)
    {
        ScrollbarsVisibility = visibility;
    }

    public void SetAlertDialogEnabled(bool e)
    {
        mAlertDialogEnabled = e;
    }

    public bool GetAlertDialogEnabled()
    {
        return mAlertDialogEnabled;
    }

    public void SetScrollBounceEnabled(bool e)
    {
        mScrollBounceEnabled = e;
    }

    public bool GetScrollBounceEnabled()
    {
        return mScrollBounceEnabled;
    }

    public void SetCameraAccess(bool allow)
    {
        CameraAccess = allow;
    }

    public void SetMicrophoneAccess(bool allow)
    {
        MicrophoneAccess = allow;
    }

    /// <summary>
    /// Stores the patterns and always returns true, and nothing is ever matched against them.
    /// </summary>
    public bool SetURLPattern(string allowPattern, string denyPattern, string hookPattern)
    {
        AllowPattern = allowPattern;
        DenyPattern = denyPattern;
        HookPattern = hookPattern;
        return true;
    }

    /// <summary>
    /// The URL is only stored; nothing loads, so no started, loaded or error callback follows.
    /// </summary>
    public void LoadURL(string url)
    {
        Url = url;
    }

    public void LoadHTML(string html, string baseUrl)
    {
        Html = html;
        BaseUrl = baseUrl;
    }

    public void EvaluateJS(string js)
    {
        // The script is recorded in order and never run, unlike the plug-in, which runs it in the
        // page.
        EvaluatedScripts.Add(js);
    }

    /// <summary>
    /// Nothing loads, so progress stays at 0.
    /// </summary>
    public int Progress()
    {
        return 0;
    }

    /// <summary>
    /// Always false, and GoBack, GoForward and Reload do nothing, as no page history exists here.
    /// </summary>
    public bool CanGoBack()
    {
        return false;
    }

    public bool CanGoForward()
    {
        return false;
    }

    public void GoBack()
    {
    }

    public void GoForward()
    {
    }

    public void Reload()
    {
    }

    public void CallOnError(string error)
    {
        mOnError?.Invoke(error);
    }

    public void CallOnHttpError(string error)
    {
        mOnHttpError?.Invoke(error);
    }

    public void CallOnStarted(string url)
    {
        mOnStarted?.Invoke(url);
    }

    public void CallOnLoaded(string url)
    {
        mOnLoaded?.Invoke(url);
    }

    public void CallFromJS(string message)
    {
        mOnJS?.Invoke(message);
    }

    public void CallOnHooked(string message)
    {
        mOnHooked?.Invoke(message);
    }

    public void AddCustomHeader(string headerKey, string headerValue)
    {
        mCustomHeaders[headerKey] = headerValue;
    }

    public string GetCustomHeaderValue(string headerKey)
    {
        string value;
        return mCustomHeaders.TryGetValue(headerKey, out value) ? value : null;
    }

    public void RemoveCustomHeader(string headerKey)
    {
        mCustomHeaders.Remove(headerKey);
    }

    public void ClearCustomHeader()
    {
        mCustomHeaders.Clear();
    }

    public void ClearCookies()
    {
        mCookies.Clear();
    }

    public void SaveCookies()
    {
    }

    public string GetCookies(string url)
    {
        string value;
        // The code here only ever clears the cookie store, so any URL gives an empty string.
        return mCookies.TryGetValue(url, out value) ? value : "";
    }

    public void SetBasicAuthInfo(string userName, string password)
    {
        BasicAuthUser = userName;
        BasicAuthPassword = password;
    }

    public void ClearCache(bool includeDiskFiles)
    {
    }

    public void SetTextZoom(int textZoom)
    {
        TextZoom = textZoom;
    }
}
