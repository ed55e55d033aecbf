/*
 * Lets the user choose an app language from a list, then stores its code and restarts the app.
 * Appearing fills the list from XFCommonUtils.I18n.Languages; a tap hands the item to
 * LanguageRequested, which hides the list, saves the code, waits one second and restarts.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XFCom.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultLanguageSelectionPage : ContentPage
    {
        public DefaultLanguageSelectionPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Being async void, this returns to the tap handler at the delay, before the restart runs.
        /// </summary>
        protected virtual async void LanguageRequested(Services.LanguageInfo language)
        {
            if (language == null)
            {
                return;
            }

            // Hiding the list keeps further items from being tapped while the restart is pending.
            this.LanguageList.IsVisible = false;
            XFCommonUtils.I18n.LanguageCode = language.Code;
            await System.Threading.Tasks.Task.Delay(1000);
            XFCommonUtils.Ui.RestartApp();
        }

        private void LanguageList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            Services.LanguageInfo language = e.Item as Services.LanguageInfo;
            if(language == null)
            {
                return;
            }
            this.LanguageRequested(language);
        }

        private void ContentPage_Appearing(object sender, EventArgs e)
        {
            // This runs on every appearance, so the list source is reassigned each time the page
            // shows.
            this.LanguageList.ItemsSource = XFCommonUtils.I18n.Languages;
        }
    }
}
