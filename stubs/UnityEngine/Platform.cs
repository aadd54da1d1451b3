// Stand-in for the engine (UnityEngine): WWW (reads file:// and http://localhost URLs at once) and AndroidJavaClass/AndroidJavaObject for billing and ads: every call is accepted and does nothing, so nothing is ever bought and no purchase callback ever comes.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("file://")) text = File.ReadAllText(url.Substring("file://".Length));
                else if (url.StartsWith("http://localhost") || url.StartsWith("http://127.0.0.1"))
                {
                    using var client = new HttpClient();
                    var response = client.GetAsync(url).GetAwaiter().GetResult();
                    response.EnsureSuccessStatusCode();
                    text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                }
                else error = "cannot read " + url + " here (only file:// and http://localhost)";
            }
            catch (Exception e) { error = e.Message; }
        }

        public string text { get; } = "";
        public string error { get; }
    }

    public class AndroidJavaObject : IDisposable
    {
        public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default;
        public void Call(string methodName, params object[] args) { }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
