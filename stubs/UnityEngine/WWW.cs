// Stand-in for the Unity engine: WWW for "file://" addresses (the game reads its cache files through
// it). The file is read at once, so the request is done when it is made; other schemes answer an error.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

        public WWW(string url)
        {
            this.url = url;
            if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) { error = "Unsupported URL"; return; }
            // "file:///" + an absolute path gives extra slashes; they name the same file.
            string path = "/" + url.Substring("file://".Length).TrimStart('/');
            try { bytes = File.ReadAllBytes(path); }
            catch (Exception e) { error = e.Message; }
        }
    }
}
