using System;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XFCom.Views
{
    /// <summary>An image embedded in Assembly (default: the app) by file name.</summary>
    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension<ImageSource>
    {
        public string Source { get; set; }

        public Assembly Assembly { get; set; }

        public ImageSource ProvideValue() => XFCommonUtils.GetEmbeddedImageSrc(Source, Assembly);

        public ImageSource ProvideValue(IServiceProvider serviceProvider) => ProvideValue();

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue();

        // Lets XAML assign the extension itself (through x:Static) to an ImageSource property.
        public static implicit operator ImageSource(ImageResourceExtension extension) => extension.ProvideValue();
    }

    /// <summary>Binds an embedded image file name to its image.</summary>
    public class ImageResourceConverter : IValueConverter
    {
        public static ImageSource Convert(string file) => XFCommonUtils.GetEmbeddedImageSrc(file);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Convert((string)value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
