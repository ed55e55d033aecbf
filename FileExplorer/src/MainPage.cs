using Xamarin.Forms;

namespace FileExplorer
{
    public class MainPage : FlyoutPage
    {
        public MainPage()
        {
            Flyout = new MainPageFlyout();
            // The detail is wrapped in a NavigationPage so MainPageDetail can push folder and
            // search pages with PushAsync.
            Detail = new NavigationPage(new MainPageDetail());
        }
    }
}
