// Stand-in for Unity's WWW, WWWForm and AssetBundle (UnityEngine): real HTTP, local file reads, and the stand-in's own bundle format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    /// <summary>http(s) addresses are requested when the WWW is made (a POST with a form); anything else is a local path.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        AssetBundle bundle;

        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public bool isDone { get { return true; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public AssetBundle assetBundle { get { return bundle ??= AssetBundle.FromBytes(bytes); } }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    HttpResponseMessage answer = form == null ? client.GetAsync(url).Result
                        : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
                    bytes = answer.Content.ReadAsByteArrayAsync().Result;
                    if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
                }
                else
                {
                    bytes = File.ReadAllBytes(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url);
                }
            }
            catch (Exception e)
            {
                error = (e.InnerException ?? e).Message;
            }
        }

        public void Dispose() { }
    }

    /// <summary>The stand-in's format: a JSON object whose members are the bundle's assets.</summary>
    public class AssetBundle : Object
    {
        Dictionary<string, JsonElement> assets;

        internal static AssetBundle FromBytes(byte[] data)
        {
            try { return new AssetBundle { assets = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(data) }; }
            catch (JsonException) { return null; }
        }

        public static AssetBundle LoadFromFile(string path) { return File.Exists(path) ? FromBytes(File.ReadAllBytes(path)) : null; }

        /// <summary>Text assets are the member's text (a string as it is, anything else as its JSON); art is a blank placeholder.</summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            if (typeof(T) != typeof(TextAsset)) return Resources.Placeholder<T>(name);
            if (!assets.TryGetValue(name, out JsonElement e)) return null;
            return (T)(Object)new TextAsset(e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText()) { name = name };
        }

        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }
}
