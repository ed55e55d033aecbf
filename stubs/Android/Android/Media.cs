// Stand-in for Android.Graphics' Bitmap/BitmapFactory, Android.Media's ThumbnailUtils and MediaPlayer, and
// Android.Util.Size. A bitmap is the picture file's bytes; there is no video or audio decoding.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Android.Util
{
    public class Size : Java.Lang.Object
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }
}

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        readonly byte[] bytes;

        public Bitmap(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public enum CompressFormat
        {
            Jpeg,
            Png,
            Webp,
        }

        // The picture's own bytes are written whatever the format.
        public Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream)
        {
            stream.Write(bytes, 0, bytes.Length);
            return Task.FromResult(true);
        }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// Any bytes become a Bitmap without decoding, where Android returns null for data it
        /// cannot decode.
        /// </summary>
        public static Task<Bitmap> DecodeStreamAsync(Stream stream) => Task.FromResult(new Bitmap(ReadAll(stream)));

        static byte[] ReadAll(Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}

namespace Android.Media
{
    using Android.Graphics;

    public static class ThumbnailUtils
    {
        /// <summary>
        /// Size and cancellation signal are ignored; the file's bytes come back whole and unscaled.
        /// </summary>
        public static Bitmap CreateImageThumbnail(Java.IO.File file, Android.Util.Size size, Java.Lang.Object signal) =>
            new Bitmap(File.ReadAllBytes(file.AbsolutePath));

        public static Task<Bitmap> CreateVideoThumbnailAsync(Java.IO.File file, Android.Util.Size size, Java.Lang.Object signal) =>
            throw new Java.IO.IOException("no video decoder on the stand-in device");

        public static Bitmap CreateAudioThumbnail(Java.IO.File file, Android.Util.Size size, Java.Lang.Object signal) =>
            throw new Java.IO.IOException("no audio decoder on the stand-in device");
    }

    public enum VideoScalingMode
    {
        ScaleToFit = 1,
    }

    public class MediaPlayer : Java.Lang.Object
    {
        public interface IOnPreparedListener
        {
            void OnPrepared(MediaPlayer mp);
        }

        public int VideoWidth { get; set; }
        public int VideoHeight { get; set; }
        public float Volume { get; private set; }
        public VideoScalingMode ScalingMode { get; private set; }

        /// <summary>
        /// Keeps only the louder channel's level, where Android sets each channel separately.
        /// </summary>
        public void SetVolume(float left, float right) => Volume = Math.Max(left, right);

        public void SetVideoScalingMode(VideoScalingMode mode) => ScalingMode = mode;
    }
}
