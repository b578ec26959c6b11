// Stand-in for Unity's web requests and asset bundles (WWW, UnityEngine.Networking): real HTTP, sent to GAME_SERVER.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    internal static class Http
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

        // The game's hosts do not exist here: a request goes to GAME_SERVER with the original host as the first segment.
        internal static string Route(string url)
        {
            string server = Application.GameServer;
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || !uri.Scheme.StartsWith("http"))
            {
                return null;
            }
            return server.TrimEnd('/') + "/" + uri.Host + uri.PathAndQuery;
        }

        internal static Task<(byte[] body, string error)> Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            string target = Route(url);
            if (target == null)
            {
                return Task.FromResult<(byte[], string)>((null, "Cannot resolve destination host"));
            }
            return Task.Run(async () =>
            {
                try
                {
                    HttpRequestMessage msg = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target);
                    if (postData != null)
                    {
                        msg.Content = new ByteArrayContent(postData);
                    }
                    if (headers != null)
                    {
                        foreach (KeyValuePair<string, string> h in headers)
                        {
                            if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                            {
                                msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                        }
                    }
                    HttpResponseMessage res = await client.SendAsync(msg);
                    byte[] body = await res.Content.ReadAsByteArrayAsync();
                    return res.IsSuccessStatusCode ? (body, (string)null) : (body, (int)res.StatusCode + " " + res.ReasonPhrase);
                }
                catch (Exception ex)
                {
                    return ((byte[])null, ex.Message);
                }
            });
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string name, string value)
        {
            fields.Add(new KeyValuePair<string, string>(name, value ?? ""));
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task<(byte[] body, string error)> task;
        public readonly string url;

        public WWW(string url) : this(url, (byte[])null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            task = Http.Send(url, postData, headers);
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        /// <summary>
        /// Reading isDone blocks the calling thread for up to 20 seconds while the request runs; in
        /// Unity, isDone only reports the state and never waits.
        /// </summary>
        public bool isDone
        {
            get
            {
                if (!task.IsCompleted)
                {
                    task.Wait(TimeSpan.FromSeconds(20));
                }
                return task.IsCompleted;
            }
        }

        public string error
        {
            get { return isDone ? task.Result.error : null; }
        }

        public byte[] bytes
        {
            get { return isDone && task.Result.body != null ? task.Result.body : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public string data
        {
            get { return text; }
        }

        public Texture2D texture
        {
            // Any non-empty body gives a 1 by 1 texture named after the last part of the URL, and
            // the bytes are never decoded; Unity decodes the downloaded image into the texture.
            get { return bytes.Length > 0 ? new Texture2D(1, 1) { name = Path.GetFileName(url) } : null; }
        }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        public AssetBundle assetBundle
        {
            get { return error == null ? AssetBundle.FromText(url, text) : null; }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s ?? "");
        }

        public void Dispose()
        {
        }
    }

    // An asset bundle here is a text file naming the prefabs it holds, one a line; its assets come from the host's prefab table.
    public class AssetBundle : Object
    {
        internal readonly List<string> assets = new List<string>();

        internal static AssetBundle FromText(string source, string text)
        {
            AssetBundle b = new AssetBundle { name = Path.GetFileName(source) };
            b.assets.AddRange(text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));
            return b;
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? FromText(path, File.ReadAllText(path)) : null;
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)LoadAsset(name, typeof(T));
        }

        public Object LoadAsset(string name, Type type)
        {
            if (name == "AssetBundleManifest")
            {
                return new AssetBundleManifest();
            }
            return assets.Contains(name) || assets.Contains(Path.GetFileNameWithoutExtension(name)) ? Resources.prefabTable(Path.GetFileNameWithoutExtension(name)) : null;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest { asset = LoadAsset(name, type) };
            r.Complete();
            return r;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            destroyed = true;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset;
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllDependencies(string bundle)
        {
            // Every bundle is reported to have no dependencies in this stub, whatever the manifest
            // would list in Unity.
            return new string[0];
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] body = new byte[0];

        public string text
        {
            get { return Encoding.UTF8.GetString(body); }
        }

        public void Dispose()
        {
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        internal string url;

        /// <summary>
        /// The crc argument is not stored or checked in this stub; Unity rejects a downloaded
        /// bundle whose CRC does not match a non-zero crc.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc)
        {
            this.url = url;
        }

        public AssetBundle assetBundle
        {
            get { return AssetBundle.FromText(url, text); }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest request;

        public override bool isDone
        {
            get { return request.isDone; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public string url;
        public DownloadHandler downloadHandler = new DownloadHandlerBuffer();
        Task<(byte[] body, string error)> task;
        bool aborted;

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public static UnityWebRequest GetAssetBundle(string url, uint version, uint crc)
        {
            return new UnityWebRequest(url) { downloadHandler = new DownloadHandlerAssetBundle(url, crc) };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            task = Http.Send(url, null, null);
            return new UnityWebRequestAsyncOperation { request = this };
        }

        public UnityWebRequestAsyncOperation Send()
        {
            return SendWebRequest();
        }

        public bool isDone
        {
            get
            {
                if (aborted)
                {
                    return true;
                }
                if (task == null)
                {
                    return false;
                }
                if (!task.IsCompleted)
                {
                    task.Wait(TimeSpan.FromSeconds(20));
                }
                if (task.IsCompleted && task.Result.body != null)
                {
                    downloadHandler.body = task.Result.body;
                }
                return task.IsCompleted;
            }
        }

        public string error
        {
            get { return aborted ? "Request aborted" : isDone ? task.Result.error : null; }
        }

        /// <summary>
        /// Only 200 or 0 is reported: an HTTP error status gives 0 here, and its number appears
        /// only in error. Unity reports the real status code of the response.
        /// </summary>
        public long responseCode
        {
            get { return isDone && error == null ? 200 : 0; }
        }

        public float downloadProgress
        {
            get { return isDone ? 1f : 0f; }
        }

        /// <summary>
        /// Only the aborted flag is set, and the HTTP request keeps running in the background;
        /// Unity stops the transfer.
        /// </summary>
        public void Abort()
        {
            aborted = true;
        }

        public void Dispose()
        {
        }
    }
}
