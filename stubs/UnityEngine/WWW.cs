// Stand-in for UnityEngine.WWW: a GET (or, with a WWWForm, a form POST) over HttpClient that runs
// in the background while the game polls isDone or yields the WWW in a coroutine (it is an
// IEnumerator that keeps waiting while the download runs). file:// and jar:file:// urls and plain
// paths are read from disk at once, Android jar paths ("<dataPath>!/assets/X") from
// streamingAssetsPath/X. error is null on success, "<code> <reason>" for an HTTP error status and
// the failure otherwise; Dispose stops a download that is still running.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// The constructor picks one of two paths: an http or https url starts Download on a
    /// thread-pool task, while any other url is read by ReadFile before the constructor returns.
    /// Both paths end by setting _done, except a cancelled download. Until _done is set, error
    /// reads null, bytes and text log an error and give empty data, progress comes from the bytes
    /// received over the announced length, and MoveNext keeps a coroutine waiting.
    /// </summary>
    public class WWW : IEnumerator, IDisposable
    {
        static readonly HttpClient Client = new HttpClient(new SocketsHttpHandler { UseProxy = false })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        volatile bool _done;
        bool _disposed;
        byte[] _bytes = new byte[0];
        string _error;
        long _received;
        long _length = -1;

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            if (url == null) throw new ArgumentNullException("url");
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                Task.Run(() => Download(request));
            }
            else
            {
                ReadFile(Application.LocalPath(url));
            }
        }

        void ReadFile(string path)
        {
            try
            {
                _bytes = File.ReadAllBytes(path);
                _received = _length = _bytes.Length;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                _error = "Couldn't open file " + path;
            }
            _done = true;
        }

        async Task Download(HttpRequestMessage request)
        {
            try
            {
                using (request)
                using (HttpResponseMessage response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, _cancel.Token))
                {
                    _length = response.Content.Headers.ContentLength ?? -1;
                    using (Stream stream = await response.Content.ReadAsStreamAsync(_cancel.Token))
                    using (var data = new MemoryStream())
                    {
                        var buffer = new byte[16384];
                        int read;
                        while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, _cancel.Token)) > 0)
                        {
                            data.Write(buffer, 0, read);
                            Interlocked.Add(ref _received, read);
                        }
                        _bytes = data.ToArray();
                    }
                    if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (OperationCanceledException) when (_cancel.IsCancellationRequested)
            {
                return; // disposed while running: the download never finishes
            }
            catch (HttpRequestException e) when (e.StatusCode == null)
            {
                _error = "Cannot connect to destination host";
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
            _done = true;
        }

        public bool isDone { get { return _done; } }

        public float progress
        {
            get
            {
                if (_done) return 1f;
                long length = Interlocked.Read(ref _length);
                return length > 0 ? Mathf.Clamp01((float)Interlocked.Read(ref _received) / length) : 0f;
            }
        }

        public string error { get { return _done ? _error : null; } }

        public byte[] bytes
        {
            get
            {
                if (!_done)
                {
                    Debug.LogError("You are trying to load data from a www stream which has not completed the download yet.");
                    return new byte[0];
                }
                return (byte[])_bytes.Clone();
            }
        }

        public string text
        {
            get
            {
                if (!_done)
                {
                    Debug.LogError("You are trying to load data from a www stream which has not completed the download yet.");
                    return string.Empty;
                }
                using (var reader = new StreamReader(new MemoryStream(_bytes, false), Encoding.UTF8, true))
                    return reader.ReadToEnd();
            }
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            if (!_done) _cancel.Cancel();
        }

        // As a coroutine yield: waits while the download runs.
        public object Current { get { return null; } }

        public bool MoveNext() { return !_done; }

        public void Reset() { }
    }
}
