/*
 * Tests of two shared controls on live pages: the RewardUnlockView overlay and the rich text
 * editor's toolbar colours. OverlayPage hosts one overlay and passes it the back button. Show
 * calls ShowAsync on the main looper and returns the overlay's Task<bool>. The editor test opens a
 * text file to reach the real editor page, then sets toolbar colours on the main looper and checks
 * the views they reach.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using Syncfusion.XForms.RichTextEditor;
using Xamarin.Forms;
using Xunit;
using XFCom.ObreRex.Views;

namespace FileExplorer.Tests
{
    public class ControlTests
    {
        // A page that hosts the overlay and hands it the back button, as an app page does.
        class OverlayPage : ContentPage
        {
            public readonly RewardUnlockView View = new RewardUnlockView();

            public OverlayPage()
            {
                Title = "Overlay";
                Content = View;
            }

            /// <summary>
            /// The overlay's answer becomes the page's answer, so the overlay decides whether back
            /// is used up.
            /// </summary>
            protected override bool OnBackButtonPressed() => View.OnBackPressed();
        }

        static Task<bool> Show(RewardUnlockView view, string title, params string[] items)
        {
            // The task is the overlay's Task<bool> (true: closed, false: replaced).
            return StandInDevice.MainLooper.Send(() => (Task<bool>)view.ShowAsync(title, items));
        }

        [Fact]
        public void RewardUnlockView_ShowsTitleAndItems_ButtonOrBackClosesWithTrue_NewShowReplacesWithFalse()
        {
            var app = new AppSession();
            var page = new OverlayPage();
            StandInDevice.MainLooper.Send(() => Application.Current.MainPage.Navigation.PushModalAsync(page));
            var replaced = Show(page.View, "Old");
            // A second show while the first is open replaces it, and the first task ends with
            // false.
            var closed = Show(page.View, "New kaomoji", "(^_^)", "(T_T)");
            Assert.False(replaced.Result);
            // The render shows the title, then each item on its own line, then the numbered
            // button.
            Assert.Contains("New kaomoji\n(^_^)\n(T_T)\n[1] (Got it)", app.Render());

            app.Tap("Got it");
            Assert.True(closed.Result);
            Assert.DoesNotContain("New kaomoji", app.Shown);

            var backed = Show(page.View, "Again", "(o_o)");
            // Back closes the overlay with true, and the page itself stays, showing only its
            // title.
            app.Back();
            Assert.True(backed.Result);
            Assert.Equal("== Overlay ==", app.Shown.Trim());
        }

        [Fact]
        public void RichTextEditor_ToolbarSettingsColoursReachToolbarGridsAndButtons()
        {
            var app = new AppSession(storage => File.WriteAllText(Path.Combine(storage, "note.txt"), "hello"));
            app.Tap("Internal storage");
            MenuAndRewardTests.Showing(app, "note.txt");
            app.Tap("note.txt");
            MenuAndRewardTests.Showing(app, "== note.txt ==");
            // The editor is looked up by name on the topmost modal page, which is the opened
            // file's page.
            var editor = Application.Current.MainPage.Navigation.ModalStack.Last().FindByName<SfRichTextEditor>("txtContent");
            // The properties are set on the main looper, where the view updates run.
            StandInDevice.MainLooper.Send(() =>
            {
                editor.ShowToolbar = true;
                editor.ToolbarSettings.ToolbarBackgroundColor = Color.Red;
                editor.ToolbarSettings.BackgroundColor = Color.Yellow;
                editor.ToolbarSettings.TextColor = Color.Blue;
            });
            Assert.Contains("[1] B | [2] I | [3] Size", app.Render());

            var container = editor.GetToolbarContainer();
            // ToolbarBackgroundColor reaches the toolbar and each of its grids and its sub
            // toolbar.
            Assert.All(new View[] { editor.Toolbar, container.ToolbarGrid, container.SubToolbarGrid, container.SubToolbar }, v => Assert.Equal(Color.Red, v.BackgroundColor));
            // BackgroundColor and TextColor reach every toolbar item's button.
            Assert.All(editor.Toolbar.ToolbarItems, i => Assert.Equal((Color.Yellow, Color.Blue), (i.Button.BackgroundColor, i.Button.TextColor)));
        }
    }
}
