/*
 * Renders the shared XfImageView with a native Android ImageView that shows the file or URI in the
 * element's Source. A native view is built when an element attaches and disposed when one
 * detaches, and the image reloads whenever Source changes.
 */
using System.ComponentModel;
using Android.Content;
using FileExplorer.Droid.Views;
using FileExplorer.Services;
using FileExplorer.Views;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;

[assembly: Xamarin.Forms.ExportRenderer(typeof(XfImageView), typeof(XfImageViewRenderer))]

namespace FileExplorer.Droid.Views
{
    public class XfImageViewRenderer : ViewRenderer<XfImageView, Android.Widget.ImageView>
    {
        public XfImageViewRenderer(Context context) : base(context)
        { }

        protected override void OnElementChanged(ElementChangedEventArgs<XfImageView> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                // The native view belongs to the element being detached, so it is disposed here and
                // a new one is created below.
                Control?.Dispose();
            }

            if (e.NewElement != null)
            {
                // A new view is made when none exists yet, or when the previous one was disposed
                // above during an element swap. Either way the current source is loaded at once.
                if (Control == null || e.OldElement != null)
                {
                    var image = new Android.Widget.ImageView(Context);
                    // CenterInside keeps the aspect ratio and only scales down, so small images
                    // show at their own size.
                    image.SetScaleType(Android.Widget.ImageView.ScaleType.CenterInside);
                    SetNativeControl(image);
                    OnSourceChanged();
                }
            }

        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Property changes can arrive before a native view exists. They are dropped, and the
            // source is loaded when the view is created.
            if (Control == null)
            {
                return;
            }

            if (e.PropertyName == XfImageView.SourceProperty.PropertyName)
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

            Control.SetImageURI(uri);
        }
    }
}
