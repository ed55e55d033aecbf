// Stand-in for Android.Net.Uri: keeps the text; Path is the decoded path after the authority.
namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string text) => new Uri(text);

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        public static Uri FromParts(string scheme, string ssp, string fragment) =>
            new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));

        public string Scheme
        {
            get
            {
                var i = text.IndexOf(':');
                return i < 0 ? null : text.Substring(0, i);
            }
        }

        /// <summary>
        /// A query or fragment stays part of the path here, while Android's getPath leaves both
        /// out.
        /// </summary>
        public string Path
        {
            get
            {
                var i = text.IndexOf("://");
                var rest = i < 0 ? null : text.Substring(i + 3);
                var j = rest?.IndexOf('/') ?? -1;
                return j < 0 ? null : System.Uri.UnescapeDataString(rest.Substring(j));
            }
        }

        public override string ToString() => text;
    }
}
