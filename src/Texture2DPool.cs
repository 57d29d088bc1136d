/*
 * Loads images from URLs as Unity textures, joins requests that share a cache id, and keeps
 * downloaded bytes in a disk cache under the persistent data path, optionally resizing and
 * alpha-masking the result. GetTexture2D starts a load at once. GetTexture2DWithDelayTime queues a
 * Texture2DDetail that Update starts one at a time, spaced by the delay. Both paths register
 * callbacks in textureCallbackPool under an id hashed from the URL, resize width, mask key and a
 * cache marker. A load reads the cached file on a Loom worker thread or sends an HTTP request,
 * then decodes, checks and adjusts the texture and hands it to every waiting callback. Disk files
 * are trimmed to the newest MAX_CACHE_COUNT through a queue shared across worker threads under a
 * lock.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class Texture2DPool : MonoSingleton<Texture2DPool>{

    /// <summary>
    /// Holds every callback waiting on one id. cache ends up true if any joined request asked for
    /// caching, so a single caching request is enough to have the downloaded bytes written.
    /// </summary>
    private class Texture2DCallback
    {
        public readonly List<Action<string, Texture2D>> callbackList = new List<Action<string, Texture2D>>();
        public bool cache;
        public Texture2DCallback()
        {
            callbackList = new List<Action<string, Texture2D>>();
            cache = false;
        }
        public Texture2DCallback(Action<string, Texture2D> callback, bool _cache)
        {
            callbackList = new List<Action<string, Texture2D>>();
            callbackList.Add(callback);
            cache = _cache;
        }
        public void AddCallback(Action<string, Texture2D> callback, bool _cache)
        {
            callbackList.Add(callback);
            cache |= _cache;
        }
    }
    /// <summary>
    /// Set in Awake. Cached files are named t_&lt;id&gt;.png inside this directory.
    /// </summary>
    public string TextureCacheFilePath;
    private readonly List<Texture2DDetail> Texture2DDetailList = new List<Texture2DDetail>();
    /// <summary>
    /// An entry lives from the first request for an id until DispatchCallback removes it. A request
    /// made after removal starts a new load instead of joining.
    /// </summary>
    private readonly Dictionary<int, Texture2DCallback> textureCallbackPool = new Dictionary<int, Texture2DCallback>();
    private const int MAX_CACHE_COUNT = 100;
    void Awake()
    {
        TextureCacheFilePath = Path.Combine(Application.persistentDataPath, "cache/texture");
        Debug.Log(TextureCacheFilePath);
        // Trims the directory on a worker thread, so startup does not wait for the file listing.
        InitTextureCache();
    }
    private string GetUUID()
    {
        // Thirty-two hex digits without hyphens. Mixed into the key of an uncached request so that
        // its id is unique.
        return Guid.NewGuid().ToString("N");
    }
    /// <summary>
    /// The int is the first four MD5 digest bytes read in the machine's byte order, so distinct
    /// keys can still share an id and a file.
    /// </summary>
    private int GetCacheId(string key)
    {
        // The id names the cache file, so it must be the same in every run; string.GetHashCode
        // changes from one run to the next on .NET.
        return BitConverter.ToInt32(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(key)), 0);
    }
    public void GetTexture2D(string imageUrl, Action<string, Texture2D> callback, int resizeWidth = -1, 
        bool cache = true, bool priOSS = false, string maskKey = "", Texture2D mask = null)
    {
        _getTexture2D(imageUrl, callback, resizeWidth, cache, priOSS, maskKey, mask);
    }
    public void GetTexture2DWithDelayTime(float delayTime, string key, string imageUrl, Action<string, Texture2D> callback, int resizeWidth = -1,
        bool cache = true, bool priOSS = false, string maskKey = "", Texture2D mask = null)
    {
        // The delay is a single shared field, so every call replaces the spacing Update uses for
        // all entries still queued.
        _delayTime = delayTime;
        Texture2DDetail texture2DDetail = new Texture2DDetail(imageUrl, callback, resizeWidth, cache, priOSS, key, maskKey, mask);
        Texture2DDetailList.Add(texture2DDetail);
    }
    /// <summary>
    /// Only affects entries Update has not yet taken. A null or empty key drops the whole queue;
    /// otherwise every entry whose Key matches is removed.
    /// </summary>
    public void ClearDownLoadItem(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            Texture2DDetailList.Clear();
        }
        else
        {
            // The index advances only when nothing was removed, because RemoveAt shifts the next
            // entry into the current slot.
            int count = 0;
            while (count < Texture2DDetailList.Count)
            {
                if (string.Equals(Texture2DDetailList[count].Key, key))
                {
                    Texture2DDetailList.RemoveAt(count);
                }
                else
                {
                    count++;
                }
            }
        }
    }
    private void _getTexture2D(string imageUrl, Action<string, Texture2D> callback, int resizeWidth,
        bool cache, bool priOSS, string maskKey, Texture2D mask)
    {
        if (!string.IsNullOrEmpty(imageUrl))
        {
            // For example, "a.png" with width 256 and cache true hashes
            // "a.png?resizeWidth=256&uuid=0&mask=", so equal cached requests join. With cache
            // false a fresh UUID keeps the id unique.
            int tid = GetCacheId(string.Format("{0}?resizeWidth={1}&uuid={2}&mask={3}", imageUrl, resizeWidth, cache ? "0" : GetUUID(), maskKey));
            // A load for this id is already pending, so the callback is appended and runs when
            // that load finishes.
            if (textureCallbackPool.ContainsKey(tid))
            {
                Debug.Log(string.Format("Texture2DPoll::_getTexture2D - from catch pool get texture"));
                textureCallbackPool[tid].AddCallback(callback, cache);
                return;
            }
            
            Debug.Log(string.Format("Texture2DPoll::_getTexture2D - add texture to catch pool"));
            textureCallbackPool.Add(tid, new Texture2DCallback(callback, cache));

            // With priOSS set, no load starts here. The entry stays registered, so later requests
            // with this id only append callbacks.
            if (!priOSS)
            {
                LoadImage(tid, imageUrl, resizeWidth, mask);
            }
        }
        else
        {
            // An empty URL is answered synchronously with a null texture and nothing is
            // registered.
            try
            {
                if (callback != null)
                {
                    callback(imageUrl, null);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(string.Format("Texture2DPoll::_getTexture2D - exception Message is {0}\n exception StackTrace is {1}", ex.Message, ex.StackTrace));
            }
        }
    }
    //当贴图加载成功或失败后,调用所有Callback
    private void DispatchCallback(int tid, string imageUrl, Texture2D texture)
    {
        // Each callback is wrapped on its own, so one that throws does not stop the rest from
        // receiving the texture.
        foreach (var callback in textureCallbackPool[tid].callbackList)
        {
            try
            {
                if (callback != null)
                {
                    callback(imageUrl, texture);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(string.Format("Texture2DPoll::DispatchCallback - exception Message is {0}\n exception StackTrace is {1}", ex.Message, ex.StackTrace));
            }
        }
        // Removing the entry after dispatch lets a later request for the same id load again, from
        // disk if the bytes were cached.
        textureCallbackPool.Remove(tid);
    }

    public Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        // Only shrinks. A target of zero or below, or not smaller than the source in both axes,
        // returns the source unchanged and not destroyed.
        if (source == null || targetWidth <= 0 || targetWidth >= source.width || targetHeight <= 0 || targetHeight >= source.height)
            return source;

        Debug.Log("Texture2DPool::ScaleTexture - Target: " + targetWidth + "x" + targetHeight);

        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);

        Color[] rpixels = result.GetPixels(0);

        // The product reduces to 1/targetWidth, so output column x samples u = x/targetWidth. For
        // example, target 256 gives x = 44 → u ≈ 0.172.
        float incX = (1.0f / source.width) * ((float)source.width / targetWidth);
        float incY = (1.0f / source.height) * ((float)source.height / targetHeight);

        for (int px = 0; px < rpixels.Length; px++)
        {
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * Mathf.Floor(px / targetWidth));
        }

        // The source is destroyed, so the caller must use only the returned texture.
        UnityEngine.Object.DestroyImmediate(source, true);

        result.SetPixels(rpixels, 0);
        result.Apply();
        return result;
    }

    /// <summary>
    /// Multiplies each source pixel's alpha by the mask's alpha, sampled bilinearly with the mask
    /// stretched over the source size. The result keeps the source format, and the source is
    /// destroyed.
    /// </summary>
    public Texture2D MaskTexture(Texture2D source, Texture2D mask)
    {
        if(source == null || mask == null)
            return source;

        Texture2D result = new Texture2D(source.width, source.height, source.format, false);

        Color[] rpixels = result.GetPixels(0);

        float incX = (1.0f / mask.width) * ((float)mask.width / source.width);
        float incY = (1.0f / mask.height) * ((float)mask.height / source.height);

        Color maskPixels = Color.white;
        for (int px = 0; px < rpixels.Length; px++)
        {
            // Source pixels are copied exactly, since the size does not change. Only the mask is
            // resampled.
            rpixels[px] = source.GetPixel(px % source.width, px / source.width);
            
            maskPixels = mask.GetPixelBilinear(incX * ((float)px % source.width), incY * Mathf.Floor(px / source.width));
            rpixels[px].a *= maskPixels.a;
        }

        UnityEngine.Object.DestroyImmediate(source, true);

        result.SetPixels(rpixels, 0);
        result.Apply();
        return result;
    }

    /// <summary>
    /// Resizes to targetWidth with the height scaled to keep the aspect ratio, and applies the
    /// mask's alpha, in one pass. The source must not be null because its width is read first.
    /// </summary>
    public Texture2D AdjustTexture(Texture2D source, Texture2D mask, int targetWidth)
    {
        // With no usable width and no mask there is nothing to do, so the decoded texture is
        // returned as is, in whatever format it was loaded.
        if (targetWidth <= 0 || targetWidth >= source.width)
        {
            if (mask == null)
            {
                return source;
            }
        }

        int targetHeight = 0;
        if (targetWidth > 0 && targetWidth < source.width)
        {
            // For example, 1024x768 with targetWidth 256 gives floor(768 × 0.25) = 192. The Max
            // keeps at least one row for very wide images.
            targetHeight = Mathf.Max(1, (Mathf.FloorToInt(source.height * ((float)targetWidth / source.width))));
        }
        else
        {
            // Only a mask was requested, so the copy keeps the source size.
            targetWidth = source.width;
            targetHeight = source.height;
        }

        Debug.Log("Texture2DPool::ScaleTexture - Source: " + source.format);
        Debug.Log("Texture2DPool::ScaleTexture - Target: " + targetWidth + "x" + targetHeight);

        // Always RGBA32 so the result has an alpha channel for the mask to scale.
        Texture2D result = new Texture2D(targetWidth, targetHeight, TextureFormat.RGBA32, false);

        Color[] rpixels = result.GetPixels(0);

        float incX = (1.0f / source.width) * ((float)source.width / targetWidth);
        float incY = (1.0f / source.height) * ((float)source.height / targetHeight);

        float incXMask = 0.0f;
        float incYMask = 0.0f;
        if (mask != null)
        {
            incXMask = (1.0f / mask.width) * ((float)mask.width / targetWidth);
            incYMask = (1.0f / mask.height) * ((float)mask.height / targetHeight);
        }

        Color sourpixels = Color.white;
        Color maskpixels = Color.white;
        for (int px = 0; px < rpixels.Length; px++)
        {
            // Output pixel px is column px % targetWidth and row px / targetWidth. For example, px
            // 300 at width 256 is column 44, row 1, sampled at (44/256, 1/192).
            sourpixels = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * Mathf.Floor(px / targetWidth));
            
            if (mask != null)
            {
                // The mask is sampled over the output grid, so a mask of any size is stretched to
                // fit.
                maskpixels = mask.GetPixelBilinear(incXMask * ((float)px % targetWidth), incYMask * Mathf.Floor(px / targetWidth));

                rpixels[px] = sourpixels;
                rpixels[px].a *= maskpixels.a;
            }
            else
            {
                rpixels[px] = sourpixels;
            }
        }

        // The decoded source is destroyed because callers keep only the adjusted texture.
        UnityEngine.Object.DestroyImmediate(source, true);

        result.SetPixels(rpixels, 0);
        result.Apply();
        return result;
    }

    private void LoadImage(int tid, string imageUrl, int resizeWidth, Texture2D mask)
    {
        // Computed before the branch because the HTTP path also writes to this name when caching.
        string fileName = string.Format("{0}/t_{1}.png", TextureCacheFilePath, tid);
        if (!Directory.Exists(TextureCacheFilePath))
        {
            Directory.CreateDirectory(TextureCacheFilePath);
        }
        if (File.Exists(fileName))
        {
            // A cache hit skips the network. The existence check and the read are not atomic,
            // hence the IOException handling inside.
            Loom.RunAsync(() =>
            {
                //只在Main中初始化Texture，不允许在其他线程中初始化Texture
                byte[] fileBytes;
                try
                {
                    fileBytes = File.ReadAllBytes(fileName);
                }
                catch (IOException)
                {
                    // Evicted since the check: no bytes, so the texture is refused below.
                    fileBytes = new byte[0];
                }
                Loom.QueueOnMainThread(() =>
                {

                    Texture2D texture = new Texture2D(0, 0, TextureFormat.RGBA32, false);
                    texture.LoadImage(fileBytes);
                    texture.filterMode = FilterMode.Bilinear;

                    // A file that fails the check is deleted, so the next request for this id
                    // downloads the image again.
                    if (!VerificationTexture(texture))
                    {
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }

                        texture = null;
                    }
                    else
                    {
                        // The file holds the downloaded bytes, so the resize and mask are applied
                        // again.
                        texture = AdjustTexture(texture, mask, resizeWidth);
                        texture.filterMode = FilterMode.Bilinear;
                    }

                    DispatchCallback(tid, imageUrl, texture);

                });
            });
            return;
        }

        // Cache miss: download the image. Decoding and adjusting happen inside the response
        // handler.
        new BestHTTP.HTTPRequest(new Uri(imageUrl), BestHTTP.HTTPMethods.Get, (request, response) =>
        {
            // Decodes only if the id still has waiting callbacks. Otherwise the response is
            // ignored.
            if (textureCallbackPool.ContainsKey(tid))
            {
                Texture2D texture = null;
                // No response, or data that does not decode as a texture, is reported to the
                // callbacks as a null texture.
                if (response == null || response.DataAsTexture2D == null)
                {

                }
                else
                {
                    texture = new Texture2D(0, 0);
                    texture.LoadImage(response.Data);
                    texture.filterMode = FilterMode.Bilinear;

                    if (!VerificationTexture(texture))
                    {
                        texture = null;
                    }
                    else
                    {
                        texture = AdjustTexture(texture, mask, resizeWidth);
                        texture.filterMode = FilterMode.Bilinear;

                        if (textureCallbackPool[tid].cache)
                        {
                            // The raw response bytes are cached, not the resized or masked result.
                            // A cache hit, keyed by the same id, decodes them and resizes and
                            // masks them again.
                            byte[] fileBytes = response.Data;
                            CacheTexture(fileName, fileBytes);
                        }
                    }
                }

                DispatchCallback(tid, imageUrl, texture);
            }
        })
        {
            // Connecting may take up to 5 seconds and the whole request up to 15. On failure the
            // handler receives the outcome, and callbacks get null.
            ConnectTimeout = TimeSpan.FromSeconds(5),
            Timeout = TimeSpan.FromSeconds(15)
        }.Send();
    }

    /// <summary>
    /// Built lazily by loading a one-byte array, which is not a valid image, so it holds whatever
    /// texture Unity leaves after a failed decode.
    /// </summary>
    Texture2D textureMark;
    /// <summary>
    /// Returns false for null, and for an 8x8 texture whose pixels all equal the failed-decode
    /// texture. Any other texture, including any not 8x8, passes.
    /// </summary>
    private bool VerificationTexture(Texture2D texture) 
    {
        if (texture == null)
        {
            return false;
        }

        if (textureMark == null)
        {
            textureMark = new Texture2D(8, 8);
            textureMark.LoadImage(new byte[1]);
        }
        
        // Only 8x8 textures can match the failed-decode texture, so every other size is accepted
        // without comparing pixels.
        if (texture.width == 8 && texture.height == 8)
        {
            Color[] colorArrayMark = textureMark.GetPixels();
            Color[] colorArrayTexture = texture.GetPixels();


            if (colorArrayMark.Length != colorArrayTexture.Length)
            {
                return false;
            }

            for (int i = 0; i < colorArrayMark.Length; i++)
            {
                // A single differing pixel is enough to show the image really decoded.
                if (colorArrayMark[i] != colorArrayTexture[i])
                {
                    return true;
                }
            }

            return false;
        }

        return true;
    }

    float _timeCalcLastTime = 0.0f;
    float _delayTime = 0.0f;
    bool _isLoading = false;
    /// <summary>
    /// Runs at most one queued request per delay interval, and only while no delayed load is in
    /// flight. Each start consumes the head entry.
    /// </summary>
    void Update()
    {
        if (Time.time - _timeCalcLastTime > _delayTime)
        {
            if(Texture2DDetailList.Count > 0)
            {
                // While a load is running, the head entry is kept and retried on a later tick
                // after the delay has passed again.
                if(!_isLoading)
                {
                    Texture2DDetail texture2DDetail = Texture2DDetailList[0];
                    _GetTexture2DWithDelayTime(texture2DDetail.ImageUrl, texture2DDetail.Callback, texture2DDetail.ResizeWidth, 
                    texture2DDetail.Cache, texture2DDetail.PriOSS, texture2DDetail.MaskKey, texture2DDetail.Mask);

                    // Removed even if the request joined a pending id or had an empty URL, since
                    // those finish without setting _isLoading.
                    Texture2DDetailList.RemoveAt(0);
                }
            }
            else
            {
                // An empty queue at a tick clears the flag.
                _isLoading = false;
            }

            _timeCalcLastTime = Time.time;
        }
    }

    /// <summary>
    /// Same flow as _getTexture2D, but refuses to start while a delayed load is running, and its
    /// load sets and clears _isLoading.
    /// </summary>
    private void _GetTexture2DWithDelayTime(string imageUrl, Action<string, Texture2D> callback, int resizeWidth,
        bool cache, bool priOSS, string maskKey, Texture2D mask)
    {
        if (_isLoading)
        {
            return;
        }

        if (!string.IsNullOrEmpty(imageUrl))
        {
            int tid = GetCacheId(string.Format("{0}?resizeWidth={1}&uuid={2}&mask={3}", imageUrl, resizeWidth, cache ? "0" : GetUUID(), maskKey));
            if (textureCallbackPool.ContainsKey(tid))
            {
                textureCallbackPool[tid].AddCallback(callback, cache);
                return;
            }
            textureCallbackPool.Add(tid, new Texture2DCallback(callback, cache));

            if (!priOSS)
            {
                LoadImageWithDelayTime(tid, imageUrl, resizeWidth, mask);
            }
        }
        else
        {
            try
            {
                if (callback != null)
                {
                    callback(imageUrl, null);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(string.Format("Texture2DPoll::_GetTexture2DWithDelayTime - exception Message is {0}\n exception StackTrace is {1}", ex.Message, ex.StackTrace));
            }
        }
    }

    private void LoadImageWithDelayTime(int tid, string imageUrl, int resizeWidth, Texture2D mask)
    {
        string fileName = string.Format("{0}/t_{1}.png", TextureCacheFilePath, tid);

        if (!Directory.Exists(TextureCacheFilePath))
        {
            Directory.CreateDirectory(TextureCacheFilePath);
        }

        // Set before either branch so Update starts nothing else until this load's completion
        // clears it.
        _isLoading = true;

        if(File.Exists(fileName)) 
        {
            Loom.RunAsync(() =>
            {
                byte[] fileBytes;
                try
                {
                    fileBytes = File.ReadAllBytes(fileName);
                }
                catch (IOException)
                {
                    fileBytes = new byte[0];
                }
                Loom.QueueOnMainThread(() =>
                {

                    Texture2D texture = new Texture2D(0, 0, TextureFormat.RGBA32, false);
                    texture.LoadImage(fileBytes);
                    texture.filterMode = FilterMode.Bilinear;

                    if (!VerificationTexture(texture))
                    {
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }

                        texture = null;
                    }
                    else
                    {
                        // The file holds the downloaded bytes, so the resize and mask are applied
                        // again.
                        texture = AdjustTexture(texture, mask, resizeWidth);
                        texture.filterMode = FilterMode.Bilinear;
                    }

                    DispatchCallback(tid, imageUrl, texture);

                    // Cleared only after the callbacks have run, on the main-thread continuation.
                    _isLoading = false;
                });
            });

            return;
        }

        new BestHTTP.HTTPRequest(new Uri(imageUrl), BestHTTP.HTTPMethods.Get, (request, response) =>
        {
            if (textureCallbackPool.ContainsKey(tid))
            {
                Texture2D texture = null;
                if (response == null || response.DataAsTexture2D == null)
                {

                }
                else
                {
                    texture = new Texture2D(0, 0);
                    texture.LoadImage(response.Data);
                    texture.filterMode = FilterMode.Bilinear;
                    if (!VerificationTexture(texture))
                    {
                        texture = null;
                    }
                    else
                    {
                        texture = AdjustTexture(texture, mask, resizeWidth);
                        texture.filterMode = FilterMode.Bilinear;

                        if (textureCallbackPool[tid].cache)
                        {
                            byte[] fileBytes = response.Data;
                            CacheTexture(fileName, fileBytes);
                        }
                    }
                }

                DispatchCallback(tid, imageUrl, texture);
            }

            // Cleared even when the id no longer has callbacks, so the queue does not stall.
            _isLoading = false;
        })
        {
            ConnectTimeout = TimeSpan.FromSeconds(5),
            Timeout = TimeSpan.FromSeconds(15)
        }.Send();
    }
    #region 直播缓存
    /// <summary>
    /// Cached files, oldest first. Worker threads in InitTextureCache and CacheTexture share it
    /// under lock.
    /// </summary>
    private Queue<FileInfo> cacheQueue = new Queue<FileInfo>();
    private void InitTextureCache()
    {
        Loom.RunAsync(() =>
        {
            lock (cacheQueue)
            {
                cacheQueue.Clear();
                var directory = new DirectoryInfo(TextureCacheFilePath);
                FileInfo[] fileInfos = directory.GetFiles();
                // Ascending LastWriteTime puts the oldest files at the head, so trimming dequeues
                // and deletes those first.
                Array.Sort(fileInfos, new FileLastTimeComparer());
                foreach (var fileInfo in fileInfos)
                {
                    cacheQueue.Enqueue(fileInfo);
                }

                // For example, 130 files on disk leave the 100 newest and delete the 30 oldest.
                while (cacheQueue.Count > MAX_CACHE_COUNT)
                {
                    FileInfo wastedFile = cacheQueue.Dequeue();
                    if (wastedFile.Exists)
                    {
                        wastedFile.Delete();
                    }
                }
            }
        });
    }

    /// <summary>
    /// Writes the bytes on a worker thread and records the file as newest, then deletes the oldest
    /// files beyond MAX_CACHE_COUNT.
    /// </summary>
    private void CacheTexture(string fileName, byte[] fileBytes)
    {
        Loom.RunAsync(() =>
        {
            FileInfo fileInfo = new FileInfo(fileName);

            File.WriteAllBytes(fileName, fileBytes);

            lock (cacheQueue)
            {
                cacheQueue.Enqueue(fileInfo);

                while (cacheQueue.Count > MAX_CACHE_COUNT)
                {
                    FileInfo wastedFile = cacheQueue.Dequeue();
                    if (wastedFile.Exists)
                    {
                        wastedFile.Delete();
                    }
                }
            }
        });
    }

    /// <summary>
    /// Orders files by last write time, oldest first.
    /// </summary>
    public class FileLastTimeComparer : IComparer<FileInfo>
    {
        public int Compare(FileInfo x, FileInfo y)
        {
            return x.LastWriteTime.CompareTo(y.LastWriteTime);
        }

    }

    /// <summary>
    /// One delayed request waiting in the queue. Key groups entries so ClearDownLoadItem can drop
    /// them together.
    /// </summary>
    public class Texture2DDetail
    {
        public string ImageUrl;
        public Action<string, Texture2D> Callback;
        public int ResizeWidth;
        public bool Cache;
        public bool PriOSS;
        public string Key;
        public string MaskKey;
        public Texture2D Mask;

        public Texture2DDetail(string imageUrl, Action<string, Texture2D> callback, int resizeWidth = -1,
        bool cache = true, bool priOSS = false, string key = "", string maskKey = "", Texture2D mask = null)
        {
            ImageUrl = imageUrl;
            Callback = callback;
            ResizeWidth = resizeWidth;
            Cache = cache;
            PriOSS = priOSS;
            Key = key;
            MaskKey = maskKey;
            Mask = mask;
        }
    }

    #endregion
}
