// XFCom's and the rich text editor's controls that FileExplorer does not place, run from a page of the app:
// a test banner, the reward announcement overlay and the editor's toolbar. The screen's commands work as
// in examples/Launch (see README).
using System;
using System.Linq;
using Android.Content;
using Android.StandIn;
using FileExplorer.Droid;
using Syncfusion.XForms.RichTextEditor;
using Xamarin.Forms;
using XFCom;
using XFCom.Adm.Views;
using XFCom.ObreRex.Models;
using XFCom.ObreRex.Views;

ActivityHost.Start(typeof(MainActivity), new Intent(Intent.ActionMain));
// The splash pops itself, so the page goes on once it has closed.
while (Screen.Render().StartsWith("== SplashPage =="))
{
}
StandInDevice.MainLooper.Send(() =>
{
    var page = new ControlsPage();
    Application.Current.MainPage.Navigation.PushModalAsync(page);
    page.Overlay.ShowAsync("New kaomoji", Kaomoji.Kaomojis.Take(3).Select(k => k.Content));
});
Screen.Run(Console.In, Console.Out);

class ControlsPage : ContentPage
{
    public readonly RewardUnlockView Overlay = new RewardUnlockView();

    public ControlsPage()
    {
        Title = "Controls";
        var editor = new SfRichTextEditor { ShowToolbar = true, Text = "Hello" };
        editor.ToolbarSettings.ToolbarBackgroundColor = Color.LightGray;
        editor.ToolbarSettings.TextColor = Color.DarkBlue;
        Content = new StackLayout
        {
            Children =
            {
                new AdMobView { AdUnitId = XFComAdmUtils.TestBannerAdUnitId, AdSize = AdSizeOption.Banner },
                editor,
                Overlay
            }
        };
    }

    // The overlay takes the back button while it shows, as an app page hands it on.
    protected override bool OnBackButtonPressed() => Overlay.OnBackPressed();
}
