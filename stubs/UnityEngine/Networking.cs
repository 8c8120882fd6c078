// Stand-in for UnityEngine.Networking's UnityWebRequest: a real GET over http(s), or a file read for a
// file:// address; error is set when either fails.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient();
        readonly string url;

        UnityWebRequest(string url) => this.url = url;

        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        /// <summary>Done when it returns; a coroutine that yields it goes on in the next frame.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                Uri uri = new Uri(url);
                downloadHandler.text = uri.IsFile ? File.ReadAllText(uri.LocalPath) : client.GetStringAsync(uri).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation();
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation { }
}
