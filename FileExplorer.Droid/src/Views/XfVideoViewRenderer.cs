/*
 * Plays the shared XfVideoView in a native VideoView subclass that fits itself to the video's
 * aspect ratio and shows a MediaController. The renderer builds the native view when an element
 * attaches and disposes it when one detaches. It restarts playback whenever Source changes. Once
 * the player is prepared, the listener stores the video's pixel size and asks Xamarin.Forms to
 * remeasure, so OnMeasure can use the real ratio instead of its 16:9 fallback.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Android.Content;
using Android.Media;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using FileExplorer.Droid.Views;
using FileExplorer.Services;
using FileExplorer.Views;
using Java.IO;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;
using File = Java.IO.File;
using View = Android.Views.View;

[assembly: Xamarin.Forms.ExportRenderer(typeof(XfVideoView), typeof(XfVideoViewRenderer))]

namespace FileExplorer.Droid.Views
{
    public class XfVideoViewRenderer : ViewRenderer<XfVideoView, ScaledVideoView>
    {
        public XfVideoViewRenderer(Context context) : base(context)
        { }

        protected override void OnElementChanged(ElementChangedEventArgs<XfVideoView> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                Control?.Dispose();
            }

            if (e.NewElement != null)
            {
                // A disposed view of the old element is replaced too.
                if (Control == null || e.OldElement != null)
                {
                    var video = new ScaledVideoView(Context, this);
                    SetNativeControl(video);
                    OnSourceChanged();
                }
            }

        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Changes that arrive before the native view exists are dropped, and OnElementChanged
            // loads the source when it creates the view.
            if (Control == null)
            {
                return;
            }

            if (e.PropertyName == XfVideoView.SourceProperty.PropertyName)
            {
                OnSourceChanged();
            }
        }

        private void OnSourceChanged()
        {
            PlatformFile file = Element.Source;
            string path = file.Path;
            Android.Net.Uri uri;
            if (path.Contains("://"))
                uri = Android.Net.Uri.Parse(path);
            else
                uri = Android.Net.Uri.FromFile(new Java.IO.File(path));
            Control.SetVideoURI(uri);
            // Each new source plays from its start, and its dimensions are picked up later in
            // OnPrepared.
            Control.SeekTo(0);
            Control.Start();
        }
    }

    public class ScaledVideoView : VideoView
    {
        /// <summary>
        /// The MediaPlayer calls this once the source is ready. It holds the view so it can write
        /// the size fields and reach the controller.
        /// </summary>
        private class OnPreparedListener : Java.Lang.Object, MediaPlayer.IOnPreparedListener
        {
            private ScaledVideoView video;

            public OnPreparedListener(ScaledVideoView video)
            {
                this.video = video;
            }

            public void OnPrepared(MediaPlayer mp)
            {
                // Full volume on both channels.
                mp.SetVolume(1f, 1f);
                mp.SetVideoScalingMode(VideoScalingMode.ScaleToFit);
                video.videoWidth = mp.VideoWidth;
                video.videoHeight = mp.VideoHeight;
                // NativeSizeChanged makes Xamarin.Forms remeasure, so OnMeasure runs again with
                // the real dimensions.
                video.ForceXamarinLayout();
                // After a 200 ms wait the controls are shown for 5000 ms. Show must run on the
                // main thread, hence the hop back to it.
                Task.Run(async () =>
                {
                    await Task.Delay(200);
                    await MainThread.InvokeOnMainThreadAsync(() => {
                    
                        video.controller.Show(5000);
                    });
                });
            }
        }

        private int videoWidth;
        private int videoHeight;
        private MediaController controller;
        /// <summary>
        /// Kept so ForceXamarinLayout can reach the Xamarin.Forms element.
        /// </summary>
        private XfVideoViewRenderer renderer;

        public ScaledVideoView(Context context, XfVideoViewRenderer renderer) : base(context)
        {
            SetOnPreparedListener(new OnPreparedListener(this));
            this.renderer = renderer;
            controller = new MediaController(context);
            SetMediaController(controller);
        }

        public void ForceXamarinLayout()
        {
            ((Xamarin.Forms.IVisualElementController)renderer.Element).NativeSizeChanged();
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Until the video is prepared, videoWidth and videoHeight are 0, so a 16:9 size of 1920x1080 stands in
            // for the ratio.
            int viewWidth = videoWidth, viewHeight = videoHeight;
            if (viewWidth == 0)
                viewWidth = 1920;
            if (viewHeight == 0)
                viewHeight = 1080;
            // GetDefaultSize returns the spec size for AT_MOST and EXACTLY specs, and uses the
            // ratio value only for UNSPECIFIED.
            int width = GetDefaultSize(viewWidth, widthMeasureSpec);
            int height = GetDefaultSize(viewHeight, heightMeasureSpec);
            if (viewWidth > 0 && viewHeight > 0)
            {
                // Shrinks whichever side is too long for the ratio, using cross-multiplication to
                // compare. Example: a 1280x720 video in a 1000x1000 space gives 1280*1000 >
                // 1000*720, so height = 1000*720/1280 = 562, and the view measures 1000x562.
                if (viewWidth * height > width * viewHeight)
                {
                    height = width * viewHeight / viewWidth;
                }
                else if (viewWidth * height < width * viewHeight)
                {
                    width = height * viewWidth / viewHeight;
                }
                
            }
            // A measured side is never below 1 pixel.
            if(width <= 0)
                width = 1;
            if(height <= 0)
                height = 1;
            SetMeasuredDimension(width, height);
        }
    }
}
