// Stand-in for UnityEngine's WWW (Unity is not here): reads a file:// URL or a local path at once; there is no
// network, so any other URL finishes at once with error "no network". Done when constructed.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private readonly byte[] data = new byte[0];

        public WWW(string url)
        {
            this.url = url;
            try
            {
                string path = null;
                if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    path = new Uri(url).LocalPath;
                }
                else if (!string.IsNullOrEmpty(url) && !url.Contains("://"))
                {
                    path = url;
                }
                if (path == null)
                {
                    error = "no network";
                }
                else if (!File.Exists(path))
                {
                    error = "file not found: " + path;
                }
                else
                {
                    data = File.ReadAllBytes(path);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string url { get; }
        public bool isDone => true;
        public bool keepWaiting => false;
        public float progress => 1f;
        public string error { get; }
        public byte[] bytes => data;
        public string text => Encoding.UTF8.GetString(data);

        public void Dispose()
        {
        }
    }
}
