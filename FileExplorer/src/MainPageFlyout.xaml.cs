/*
 * Fills the side menu from a static two-item array and maps taps, by identity against that array,
 * to app rating or a modal language picker. A debug handler backdates the daily reward service's
 * timing fields and then runs its worker.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static System.XFComExtensions;
using static XFCom.XFCommonUtils;
using static XFCom.XFComObreRexUtils;

namespace FileExplorer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageFlyout : ContentPage
    {
        /// <summary>
        /// Static, so the menu texts are computed once when the class is first used; tap handling
        /// depends on this order.
        /// </summary>
        static readonly MenuItem[] MenuItems =
        {
            new MenuItem("rate.png", Loc("rateUs")),
            new MenuItem("language.png", Loc("language")),
        };

        public MainPageFlyout()
        {
            InitializeComponent();
            lstMenu.ItemsSource = MenuItems;
        }

        async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as MenuItem;
            // Reference comparison works because ItemsSource is this same array; a tap matching
            // neither entry does nothing.
            if (item == MenuItems[0])
                Ui.RateApp();
            else if (item == MenuItems[1])
                await PickLanguageAsync();
        }

        async Task PickLanguageAsync()
        {
            var page = new XFCom.Pages.DefaultLanguageSelectionPage();
            await Navigation.PushModalAsync(page);
        }

        class MenuItem
        {
            public MenuItem(string icon, string text)
            {
                Icon = icon;
                Text = text;
            }

            public string Icon { get; set; }
            public string Text { get; set; }
        }

        void DebugNotification(object sender, EventArgs e)
        {
            var rewardService = DailyRewardService;
            var now = DateTimeOffset.Now;
            // First run goes two days back, the last notification twelve hours back and the next
            // unlock one hour back before the worker runs.
            rewardService.FirstRun = now.AddDays(-2);
            rewardService.LastNotfTime = DateTimeOffset.Now.AddHours(-12);
            rewardService.NextUnlockTime = now.AddHours(-1);
            rewardService.DebugProcessingWorker();
        }
    }
}
