/*
 * Loads Unity asset bundles by name and version through one persistent component, keeping each
 * loaded bundle in a dictionary until it is removed or cleared. Load either returns a bundle
 * already in memory, adds a callback to a pending entry, or starts the StartLoad coroutine. The
 * coroutine downloads through Unity's versioned cache and reports progress and its final state
 * through the entry's callback. Only one coroutine runs at a time, tracked by startLoad and
 * loadingSceneName. Pausing the app or losing the network stops it and flags every entry as
 * canceled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleSystem : MonoBehaviour
{
    /// <summary>
    /// Succeeded passes the bundle and Downloading passes live progress; Canceled and Failed pass
    /// progress 1 and a null bundle.
    /// </summary>
    public enum State
    {
        Succeeded,
        Downloading,
        Canceled,
        Failed
    };

    public delegate void OnDownloading(State state, float progress, AssetBundle bundle);

    /// <summary>
    /// Per-bundle record shared by Load, StartLoad, Remove and the cancel methods; a null bundle
    /// with a live downloader means a download is in progress.
    /// </summary>
    private class AssetBundleInfo
    {
        public string name;
        public string url;
        public int version;
        public WWW downloader;
        public AssetBundle bundle;
        public OnDownloading callback;
        public bool cancel;
    }

    private static AssetBundleSystem instance;
    private Dictionary<string, AssetBundleInfo> assetBundles = new Dictionary<string, AssetBundleInfo>();
    /// <summary>
    /// Holds the running coroutine so it can be stopped; a non-null value also makes Load skip
    /// starting another download.
    /// </summary>
    private IEnumerator startLoad;
    private string loadingSceneName = string.Empty;

    private const int assetBundlesCacheLimit = 5;
    /// <summary>
    /// EnqueueCache and AlignmentCache keep this queue in least-recently-used order, with the
    /// oldest name at the front.
    /// </summary>
    private Queue<string> assetBundlesCacheQue = new Queue<string>();

    public static AssetBundleSystem Instance
    {
        get
        {
            // An instance already in the scene is reused; only a newly created one is marked
            // DontDestroyOnLoad here.
            if (null == instance)
            {
                instance = FindObjectOfType(typeof(AssetBundleSystem)) as AssetBundleSystem;
                
                if (null == instance)
                {
                    GameObject go = new GameObject(typeof(AssetBundleSystem).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<AssetBundleSystem>();
                }
            }

            return instance;
        }
    }

    void Awake()
    {
        
        startLoad = null;
        loadingSceneName = string.Empty;
        // Subscribes under the "OnDisconnectedNetwork" event name; OnDestroy removes it only while
        // that singleton is still active.
        DrareVo.Network.NmZalderenMonoSingleton<Sequence>.Instance.Callback.AddCallback("OnDisconnectedNetwork", OnDisconnectedNetwork);
    }

    void OnDestroy()
    {
        if (DrareVo.Network.NmZalderenMonoSingleton<Sequence>.IsActive)
            DrareVo.Network.NmZalderenMonoSingleton<Sequence>.Instance.Callback.RemoveCallback("OnDisconnectedNetwork", OnDisconnectedNetwork);
        // Only the registered instance clears shared state, so a duplicate component being
        // destroyed leaves the live one's bundles loaded.
        if (instance == this) {
            instance.ClearAll();
            instance = null;
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Only the switch into pause cancels work; resuming does nothing here.
        if(pauseStatus)
        {
            if ( startLoad != null )
            {
                // A stopped coroutine never reaches its own cleanup, so its callback gets Canceled
                // and its entry is removed here instead.
                StopCoroutine(startLoad);
                startLoad = null;

                AssetBundleInfo ab;
                if (assetBundles.TryGetValue(loadingSceneName, out ab))
                {
                    if (ab.callback != null)
                    {
                        ab.callback(State.Canceled, 1, null);
                        ab.callback = null;
                    }
                    Remove(loadingSceneName);
                }
            }
            // Flags the remaining entries; the flag is read only inside StartLoad's download loop,
            // so loaded bundles are unaffected.
            CancelAll();
        }
    }

    void OnDisconnectedNetwork(object param)
    {
        if ( startLoad != null )
        {
            StopCoroutine(startLoad);
            startLoad = null;

            AssetBundleInfo ab;
            if (assetBundles.TryGetValue(loadingSceneName, out ab))
            {
                if (ab.callback != null)
                {
                    ab.callback(State.Canceled, 1, null);
                    ab.callback = null;
                }
                Remove(loadingSceneName);
            }
        }
        CancelAll();
    }

    public void ClearAll()
    {
        foreach (var pair in assetBundles)
        {
            AssetBundleInfo ab = pair.Value;
            
            if (ab.downloader != null)
            {
                ab.downloader.Dispose();
                ab.downloader = null;
            }
            
            if (ab.bundle != null)
            {
                // Unload(true) also destroys objects already loaded from the bundle, not just the
                // bundle data.
                ab.bundle.Unload(true);
                ab.bundle = null;
            }
        }
        
        assetBundles.Clear();

        if (startLoad != null)
        {
            StopCoroutine(startLoad);
            startLoad = null;
        }
                
        loadingSceneName = string.Empty;
    }

    public void RemoveCallback(string name, OnDownloading callback)
    {
        AssetBundleInfo ab;
        if (assetBundles.TryGetValue(name, out ab))
        {
            ab.callback -= callback;
        }
    }

    public bool IsDownloading(string name)
    {
        AssetBundleInfo ab;
        if (assetBundles.TryGetValue(name, out ab))
        {
            // The entry is created before Caching.ready, but the downloader is only assigned
            // after, so this returns false while the coroutine waits for the cache.
            if (ab.downloader != null && ab.bundle == null)
            {
                return true;
            }
        }
        return false;
    }

    private void Remove(string name)
    {
        AssetBundleInfo ab;
        if (assetBundles.TryGetValue(name, out ab))
        {
            if (ab.downloader != null)
            {
                ab.downloader.Dispose();
                ab.downloader = null;
            }
            
            if (ab.bundle != null)
            {
                ab.bundle.Unload(true);
                ab.bundle = null;
            }

            // A later Load for this name starts a fresh download.
            bool ret = assetBundles.Remove(name);
        }
    }

    public void Cancel(string name)
    {
        AssetBundleInfo ab;
        
        if (assetBundles.TryGetValue(name, out ab))
        {
            // The request is not stopped here; StartLoad reads the flag on its next frame while
            // downloading and then reports Canceled.
            ab.cancel = true;
        }
    }

    public void CancelAll()
    {
        foreach (var ab in assetBundles.Values)
        {
            ab.cancel = true;
        }
    }

    public AssetBundle Load(string name, int version, OnDownloading callback)
    {
        AssetBundleInfo ab;
        
        // A known name never starts a second download: a loaded bundle comes back at once, and a
        // pending one gets the new callback added.
        if (assetBundles.TryGetValue(name, out ab))
        {
            if (ab.bundle != null)
            {
                return ab.bundle;
            }
            else
            {
                ab.callback += callback;
            }
        }
        else
        {
            // While another bundle is loading, a new name gets null and is not queued, so its
            // callback is never called.
            if(startLoad==null)
                StartCoroutine(startLoad = StartLoad(name, version, callback));
        }

        return null;
    }

    private IEnumerator StartLoad(string name, int version, OnDownloading callback)
    {
        loadingSceneName = name;
        AssetBundleInfo ab = new AssetBundleInfo();
        // Registering the entry first lets a repeated Load during the wait add its callback
        // instead of starting another download.
        assetBundles[name] = ab;
        ab.name = name;
        ab.version = version;
        ab.callback = callback;
        
        while (!Caching.ready)
        {
            yield return null;
        }

        ab.url = MakeURL(name, version);
        // Unity's cache is keyed by URL and version, so a version change downloads the bundle
        // again.
        ab.downloader = WWW.LoadFromCacheOrDownload(ab.url, ab.version);
        
        while (!ab.downloader.isDone)
        {
            if (ab.cancel)
            {
                // Callbacks are cleared after a Canceled or Succeeded report so no caller hears
                // twice.
                if (ab.callback != null)
                {
                    ab.callback(State.Canceled, 1, null);
                    ab.callback = null;
                }
                Remove(ab.name);
                startLoad = null;
                loadingSceneName = string.Empty;
                yield break;
            }
            
            if (ab.callback != null)
            {
                ab.callback(State.Downloading, ab.downloader.progress, null);
            }
            
            yield return null;
        }

        if (ab.downloader.error != null)
        {
            if (ab.callback != null)
            {
                ab.callback(State.Failed, 1, null);
            }
            // The entry is dropped on error, so IsVersionCached falls back to Unity's cache and a
            // later Load retries.
            Remove(name);
        }
        else
        {
            // The bundle stays in the dictionary after success, so later Load calls return it
            // directly.
            ab.bundle = ab.downloader.assetBundle;

            ab.downloader.Dispose();
            ab.downloader = null;
            
            if (ab.callback != null)
            {
                ab.callback(State.Succeeded, 1, ab.bundle);
                ab.callback = null;
            }
        }

        startLoad = null;
        loadingSceneName = string.Empty;
    }
    public bool IsVersionCached(string name, int version)
    {
        AssetBundleInfo ab;

        if (assetBundles.TryGetValue(name, out ab))
        {
            if (ab.bundle != null)
            {
                return true;
            }
        }

        // The in-memory check ignores version, so a loaded bundle counts as cached for any version
        // asked.
        return Caching.IsVersionCached(MakeURL(name, version), version);
    }

    private string MakeURL(string name, int version)
    {
        // For name "Lobby" and version 3, the result is the configured server prefix followed by
        // "Lobby.3.unity.android".
        string url = DrareVo.Common.ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("membership.assetfileserver") + name + "." + version + ".unity";
        url += ".android";
        return url;
    }

    public void Download(string sceneName, object data, System.Action<object> onDownloadComplete)
    {
        int sceneVersion = CommonTools.SceneVersion(sceneName);
        // A version of zero or below means no bundle is needed, so completion is reported at once.
        if (sceneVersion <= 0)
        {
            if (onDownloadComplete != null)
                onDownloadComplete(data);
            return;
        }

        if (AssetBundleSystem.Instance.IsVersionCached(sceneName, sceneVersion) == true)
        {
            if (onDownloadComplete != null)
                onDownloadComplete(data);
            return;
        }

        // When a download is needed, the data and completion callback go to the popup and this
        // method does not call the callback itself.
        var popup = PopupTools.CreateAssetBundleDownloaderPopup(PopupTools.Layer.TOPMOST, sceneName, sceneVersion, data, onDownloadComplete);
    }

    private void EnqueueCache(string bundleName)
    {
        assetBundlesCacheQue.Enqueue(bundleName);
        // With a limit of 5, the sixth name added makes the count 6, so the oldest name is
        // dequeued and its bundle unloaded.
        if (assetBundlesCacheLimit < assetBundlesCacheQue.Count)
            Remove(assetBundlesCacheQue.Dequeue());
    }

    private void AlignmentCache(string bundleName)
    {
        // Moves an existing name to the back, keeping the others in order, so it becomes the last
        // one EnqueueCache would evict.
        if (assetBundlesCacheQue.Contains(bundleName) == true)
        {
            Queue<string> que = new Queue<string>();
            for (int i = 0, max = assetBundlesCacheQue.Count; i < max; i++)
            {
                string name = assetBundlesCacheQue.Dequeue();
                if (name.Equals(bundleName) == false)
                    que.Enqueue(name);
            }
            que.Enqueue(bundleName);
            assetBundlesCacheQue = que;
        }
    }
}
