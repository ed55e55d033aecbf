using XFCom.Adm.Views;
using Android.Gms.Ads;
using Android.Widget;
using Java.Lang;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Content;
using XFCom.Adm.XFAndroid.Renderers;
using System.ComponentModel;
using Android.Views;

[assembly: ExportRenderer(typeof(AdMobView), typeof(AdMobViewRenderer))]
namespace XFCom.Adm.XFAndroid.Renderers;

/// <summary>
/// Hosts an AdView for an AdMobView; with no ad unit id the element is hidden and no native view is
/// made.
/// </summary>
public class AdMobViewRenderer : ViewRenderer<AdMobView, AdView>
{
    public AdMobViewRenderer(Context context) : base(context)
    {
      
    }
    protected override void OnElementChanged(ElementChangedEventArgs<AdMobView> e)
    {
        base.OnElementChanged(e);
        // The native view is created here for the first element that arrives.
        if (e.NewElement != null && Control == null)
        {
            if (string.IsNullOrEmpty(e.NewElement.AdUnitId))
            {
                // Height 0 as well as hidden, so the empty banner takes no layout space.
                Element.IsVisible = false;
                Element.HeightRequest = 0;
            }
            else
            {
                SetNativeControl(CreateAdView());
                Element.IsVisible = true;
            }
        }
    }

    protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        base.OnElementPropertyChanged(sender, e);
        if(e.PropertyName == AdMobView.AdUnitIdProperty.PropertyName)
        {
            // Control is null when the view was hidden for lacking an ad unit id.
            ReplaceAdView();
        }
        else if(e.PropertyName == AdMobView.AdSizeProperty.PropertyName)
        {
            ReplaceAdView();
        }
    }

    // An AdView takes its unit id and size only once, so a change gets a new view; with no unit id
    // the element is hidden as at the start.
    void ReplaceAdView()
    {
        if (string.IsNullOrEmpty(Element.AdUnitId))
        {
            Element.IsVisible = false;
            return;
        }
        if (Control == null)
        {
            // Undoes the zero height that hid the element at the start.
            Element.ClearValue(VisualElement.HeightRequestProperty);
        }
        Control?.Dispose();
        SetNativeControl(CreateAdView());
        Element.IsVisible = true;
    }

    AdView CreateAdView()
    {
        AdView childView = new AdView(Context)
        {
            AdSize =  GetAdSize(),
            AdUnitId = Element.AdUnitId,
            LayoutParameters = new LinearLayout.LayoutParams(-1, -1)
        };

        // The request is made once at creation; a later unit id or size change makes a new view,
        // which loads again.
        childView.LoadAd(new AdRequest.Builder().Build());

        return childView;
    }

    public AdSize GetAdSize()
    {
        switch (Element.AdSize)
        {
            case AdSizeOption.Banner:
                 return AdSize.Banner;
            case AdSizeOption.Fluid:
                return AdSize.Fluid;
            case AdSizeOption.Invalid:
                return AdSize.Invalid;
            case AdSizeOption.LargeBanner:
                return AdSize.LargeBanner;
            case AdSizeOption.Leaderboard:
                return AdSize.Leaderboard;
            case AdSizeOption.MediumRectangle:
                return AdSize.MediumRectangle;
            case AdSizeOption.Search:
                return AdSize.Search;
            case AdSizeOption.WideSkyscraper:
                return AdSize.WideSkyscraper;
            case AdSizeOption.SmartBanner:
                return AdSize.SmartBanner;
            // Any option not listed falls back to the full banner size.
            default:
                return AdSize.FullBanner;
        }
    }
}
