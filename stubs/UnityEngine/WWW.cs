// Stand-in for the Unity engine (UnityEngine.WWW): a real HTTP GET run in the background.
// WWW_URL_MAP="prefix=target[;prefix=target]" sends a URL that starts with prefix to target + the rest of the URL:
// an http:// target is fetched, any other target is a folder whose file (rest without the query) is read.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly Task<string> task;

        public WWW(string url) { task = Task.Run(() => Fetch(url)); }

        // Frames run faster than real time here, so a pending download holds the frame (up to 10 s)
        // rather than using up the game's own time limit.
        public bool isDone => ((IAsyncResult)task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10)) && task.IsCompleted;
        public string error => task.IsFaulted ? task.Exception.GetBaseException().Message : null;
        public string text => task.IsCompletedSuccessfully ? task.Result : "";
        public void Dispose() { }

        private static async Task<string> Fetch(string url)
        {
            foreach (string entry in (Environment.GetEnvironmentVariable("WWW_URL_MAP") ?? "").Split(';'))
            {
                int eq = entry.IndexOf('=');
                if (eq <= 0 || !url.StartsWith(entry.Substring(0, eq), StringComparison.Ordinal)) continue;
                string target = entry.Substring(eq + 1), rest = url.Substring(eq);
                if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase)) { url = target + rest; break; }
                int q = rest.IndexOf('?');
                return await File.ReadAllTextAsync(Path.Combine(target, (q < 0 ? rest : rest.Substring(0, q)).TrimStart('/')));
            }
            using HttpResponseMessage response = await client.GetAsync(url);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }
    }
}
