/*
 * Cross-platform video view whose bindable Source holds the file to play, defaulting to null with
 * one-way binding.
 */
using Xamarin.Forms;

namespace FileExplorer.Views
{
    public class XfVideoView : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(
    propertyName: "Source",
    returnType: typeof(Services.PlatformFile),
    declaringType: typeof(XfVideoView),
    defaultValue: null,
    defaultBindingMode: BindingMode.OneWay);

        public Services.PlatformFile Source
        {
            // Reads the bindable store, so an unset Source returns null.
            get { return (Services.PlatformFile)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
    }
}
