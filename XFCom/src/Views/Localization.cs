using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XFCom.Views
{
    [ContentProperty(nameof(Key))]
    public class LocalizedTextExtension : IMarkupExtension<string>
    {
        public string Key { get; set; }

        /// <summary>
        /// The text is fixed when the XAML loads. Changing LanguageCode later does not update it.
        /// </summary>
        public string ProvideValue(IServiceProvider serviceProvider) => XFCommonUtils.Loc(Key);

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    /// <summary>Binds a string key to its text; the app resource "localizedText".</summary>
    public class LocalizedTextConverter : IValueConverter
    {
        /// <summary>
        /// The value must be a string key. Another type fails the cast.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => XFCommonUtils.Loc((string)value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
