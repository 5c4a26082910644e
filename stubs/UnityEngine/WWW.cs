// Stand-in for the Unity engine (UnityEngine.WWW): a real HTTP GET with HttpClient that a coroutine can wait on.
// Written from the calls in src/.
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Starts a GET on construction (a new HttpClient, default handler, so the HTTP proxy settings apply).</summary>
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private byte[] data;
        private string failure;
        private volatile bool done;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(() => Fetch(url));
        }

        public string url { get; }

        public bool isDone
        {
            get { return done; }
        }

        public override bool keepWaiting
        {
            get { return !done; }
        }

        /// <summary>The body (empty until done, or when the request failed to connect).</summary>
        public byte[] bytes
        {
            get { return done && data != null ? data : new byte[0]; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>Null when the request succeeded, else "code reason" or the failure message.</summary>
        public string error
        {
            get { return done ? failure : null; }
        }

        /// <summary>A blank texture the size given by the PNG header of the body; null on error or if not a PNG.</summary>
        public Texture2D texture
        {
            get
            {
                int w;
                int h;
                if (!done || failure != null || !Png.TryReadSize(data, out w, out h))
                {
                    return null;
                }
                Texture2D tex = new Texture2D(w, h);
                tex.LoadImage(data);
                return tex;
            }
        }

        public void Dispose()
        {
            cancel.Cancel();
        }

        private async Task Fetch(string address)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                using (HttpResponseMessage response = await client.GetAsync(address, cancel.Token))
                {
                    data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (System.Exception e)
            {
                data = new byte[0];
                failure = e.Message;
            }
            finally
            {
                done = true;
            }
        }
    }
}
