// Stand-in for Java.Net's URL and HttpURLConnection: the stand-in device has no network, so connecting throws.
using System.IO;
using System.Threading.Tasks;

namespace Java.Net
{
    public class URL : Java.Lang.Object
    {
        readonly string spec;

        public URL(string spec)
        {
            this.spec = spec;
        }

        /// <summary>
        /// Unlike Java, any spec, even malformed or non-HTTP, yields an HttpURLConnection here.
        /// </summary>
        public URLConnection OpenConnection() => new HttpURLConnection(spec);
    }

    public class URLConnection : Java.Lang.Object
    {
        protected readonly string Spec;

        public URLConnection(string spec)
        {
            Spec = spec;
        }

        public bool DoInput { get; set; }
        public Stream InputStream => throw new Java.IO.IOException("no network: " + Spec);

        public Task ConnectAsync() => throw new Java.IO.IOException("no network: " + Spec);
    }

    public class HttpURLConnection : URLConnection
    {
        public HttpURLConnection(string spec) : base(spec)
        {
        }

        public void Disconnect()
        {
        }
    }
}
