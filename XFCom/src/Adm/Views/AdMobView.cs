/*
 * A Xamarin.Forms view that exposes its ad unit ID and ad size as bindable properties, so XAML or
 * bindings can set them. The CLR properties only wrap GetValue and SetValue.
 */
using Xamarin.Forms;

namespace XFCom.Adm.Views
{
    public class AdMobView : View
    {
        /// <summary>
        /// AD-ID
        /// </summary>
        public string AdUnitId
        {
            get { return (string)GetValue(AdUnitIdProperty); }
            set { SetValue(AdUnitIdProperty, value); }
        }
        /// <summary>
        /// The default is an empty string. TwoWay mode makes a binding also push changes made on
        /// the view back to its source.
        /// </summary>
        public static readonly BindableProperty AdUnitIdProperty = BindableProperty.Create(
          nameof(AdUnitId),
          typeof(string),
          typeof(AdMobView),
          string.Empty,
          BindingMode.TwoWay);

        /// <summary>
        /// Ad-Size
        /// </summary>
        public AdSizeOption AdSize
        {
            get { return (AdSizeOption)GetValue(AdSizeProperty); }
            set { SetValue(AdSizeProperty, value); }
        }
        /// <summary>
        /// If no value is ever set, the size reads FullBanner.
        /// </summary>
        public static readonly BindableProperty AdSizeProperty = BindableProperty.Create(
          nameof(AdSize),
          typeof(AdSizeOption),
          typeof(AdMobView),
          AdSizeOption.FullBanner,
          BindingMode.TwoWay);
    }
}
