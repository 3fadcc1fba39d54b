// Stand-in for the Unity engine (UnityEngine.WWW, UnityEngine.Networking.UnityWebRequest and its handlers): real HTTP through HttpClient.
using System;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    // Runs on a worker thread; the caller sees the outcome once isDone turns true.
    internal sealed class WebTransfer
    {
        static readonly HttpClient s_Client = new HttpClient();

        readonly Task m_Task;
        volatile bool m_Done;
        public bool isDone => m_Done;

        static int s_Frame = -1;
        static DateTime s_FrameEnd;

        // Waits for the answer within what is left of the frame's 1/30 s of real time, which all transfers waited on in
        // the frame share; true once it is in.
        public bool WaitDone()
        {
            if (Time.frameCount != s_Frame) { s_Frame = Time.frameCount; s_FrameEnd = DateTime.UtcNow.AddMilliseconds(33); }
            m_Task.Wait((int)Math.Max(0, (s_FrameEnd - DateTime.UtcNow).TotalMilliseconds));
            return m_Done;
        }
        public long responseCode { get; private set; }
        public string statusText { get; private set; }
        public byte[] data { get; private set; } = new byte[0];
        public string networkError { get; private set; }

        public WebTransfer(string method, string url)
        {
            m_Task = Task.Run(async () =>
            {
                try
                {
                    using (var request = new HttpRequestMessage(new HttpMethod(method), url))
                    using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
                    {
                        data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        responseCode = (long)response.StatusCode;
                        statusText = response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    networkError = ErrorText(e);
                }
                m_Done = true;
            });
        }

        // null when the answer came with a success code; else the network failure or "code reason".
        public string Error(string codePrefix) =>
            !isDone ? null : networkError ?? (responseCode >= 400 ? codePrefix + responseCode + " " + statusText : null);

        static string ErrorText(Exception e)
        {
            if (e is OperationCanceledException) return "Request timeout";
            if (e is InvalidOperationException || e is UriFormatException || e is ArgumentException) return "Malformed URL";
            for (Exception i = e; i != null; i = i.InnerException)
                if (i is SocketException s)
                    return s.SocketErrorCode == SocketError.HostNotFound || s.SocketErrorCode == SocketError.TryAgain || s.SocketErrorCode == SocketError.NoData
                        ? "Cannot resolve destination host" : "Cannot connect to destination host";
            return "Unknown Error";
        }
    }

    public class WWW : CustomYieldInstruction
    {
        readonly WebTransfer m_Transfer;

        public WWW(string url) { m_Transfer = new WebTransfer("GET", url); }

        // The frames run faster than real time: a frame in which a coroutine waits on the answer lasts up to a
        // device's frame (1/30 s) of real time, so that a server has the time to answer within the waits of a run.
        public override bool keepWaiting => !m_Transfer.WaitDone();

        public string error => m_Transfer.Error("");

        public string text => m_Transfer.isDone ? System.Text.Encoding.UTF8.GetString(m_Transfer.data) : "";

        // A new texture of the downloaded image's size (pixels are not decoded); data that is no
        // image gives Unity's small 8x8 stand-in picture.
        public Texture2D texture => !m_Transfer.isDone ? null : Texture2D.FromImageBytes(m_Transfer.data) ?? new Texture2D(8, 8);
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest request;
        public override bool isDone { get { return request.isDone; } protected set { } }
    }

    public class UnityWebRequest : System.IDisposable
    {
        WebTransfer m_Transfer;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public bool isDone => m_Transfer != null && m_Transfer.isDone;

        public string error => m_Transfer?.Error("HTTP/1.1 ");

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Transfer == null) m_Transfer = new WebTransfer(method, url);
            if (downloadHandler != null) downloadHandler.transfer = m_Transfer;
            return new UnityWebRequestAsyncOperation { request = this };
        }

        public void Dispose() { }
    }

    public class DownloadHandler
    {
        internal WebTransfer transfer;
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D m_Texture;
        bool m_Decoded;

        // Only the size is read from the image; the pixels are not decoded.
        public Texture2D texture
        {
            get
            {
                if (!m_Decoded && transfer != null && transfer.isDone && transfer.Error("") == null)
                {
                    m_Decoded = true;
                    m_Texture = Texture2D.FromImageBytes(transfer.data);
                }
                return m_Texture;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.texture;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() };
    }
}
