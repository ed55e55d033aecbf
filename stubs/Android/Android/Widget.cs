// Stand-in for Android's widgets: ImageView and VideoView record what they show (StandInDescription),
// VideoView reports prepared with a plausible frame size, Toast prints "[toast] text".
using Android.Content;
using Android.Media;
using Android.StandIn;
using Android.Views;

namespace Android.Views
{
    public partial class View
    {
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }

        // Here a measure spec is a plain size in pixels, 0 meaning unspecified.
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) =>
            SetMeasuredDimension(widthMeasureSpec, heightMeasureSpec);

        protected void SetMeasuredDimension(int width, int height)
        {
            MeasuredWidth = width;
            MeasuredHeight = height;
        }

        public static int GetDefaultSize(int size, int measureSpec) => measureSpec > 0 ? measureSpec : size;
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context)
        {
        }

        public class LayoutParams : Java.Lang.Object
        {
            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; }
            public int Height { get; }
        }
    }
}

namespace Android.Widget
{
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class ImageView : View
    {
        public enum ScaleType
        {
            FitCenter,
            CenterInside,
            CenterCrop,
        }

        Android.Net.Uri uri;

        public ImageView(Context context) : base(context)
        {
        }

        public ScaleType Scale { get; private set; }

        public void SetScaleType(ScaleType scaleType) => Scale = scaleType;

        public void SetImageURI(Android.Net.Uri uri) => this.uri = uri;

        public override string StandInDescription => "image " + uri;
    }

    public class MediaController : View
    {
        public MediaController(Context context) : base(context)
        {
        }

        public bool IsShowing { get; private set; }

        /// <summary>
        /// The timeout is ignored and the controller never hides, where Android hides it once the
        /// timeout passes.
        /// </summary>
        public void Show(int timeout) => IsShowing = true;
    }

    public class VideoView : View
    {
        Android.Net.Uri uri;
        MediaPlayer.IOnPreparedListener preparedListener;
        bool playing;

        public VideoView(Context context) : base(context)
        {
        }

        public MediaController MediaController { get; private set; }
        public int Position { get; private set; }

        public void SetOnPreparedListener(MediaPlayer.IOnPreparedListener listener) => preparedListener = listener;

        public void SetMediaController(MediaController controller) => MediaController = controller;

        // Preparing finishes later on the main looper, as on Android; no decoding, so the frame is 1280x720.
        public void SetVideoURI(Android.Net.Uri uri)
        {
            this.uri = uri;
            playing = false;
            // Every URI prepares, even one naming no file; Android would report an error to its
            // error listener instead.
            StandInDevice.MainLooper.Post(() => preparedListener?.OnPrepared(new MediaPlayer { VideoWidth = 1280, VideoHeight = 720 }));
        }

        /// <summary>
        /// Only records the position; nothing plays, so Position does not advance after Start.
        /// </summary>
        public void SeekTo(int msec) => Position = msec;

        public void Start() => playing = true;

        public override string StandInDescription => $"video {uri} {(playing ? "playing" : "stopped")}";
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        string text;

        /// <summary>
        /// The duration is ignored; the text is printed at once.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        public void Show() => StandInDevice.Report("toast", text);
    }
}
