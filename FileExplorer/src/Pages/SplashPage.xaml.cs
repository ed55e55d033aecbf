/*
 * Shows an app-open ad on the first appearance of this page in the process, then closes the page.
 * Appearing starts the ad check and stores its task, and WaitAdAndClose awaits that task before
 * popping the page as a modal or removing it from the stack.
 */
using System;
using System.Threading.Tasks;
using XFCom;
using XFCom.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FileExplorer.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SplashPage : ContentPage
	{
		private Task adTask;

		/// <summary>
		/// Static, so the ad is tried once per process, even if the page is created again.
		/// </summary>
		public static bool FirstRun = true;

		public SplashPage()
		{
			InitializeComponent();
		}

		private async Task CheckAdsAsync()
		{
			if (!FirstRun)
			{
				return;
			}
			// Cleared before the null check, so no later appearance retries the ad, even when no
			// service exists.
			FirstRun = false;
			var ad = XFComAdmUtils.AppOpenAdService;
			if (ad == null)
			{
				return;
			}

			await ad.InitAsync();
			await ad.ShowAsync();
			await Task.Delay(200);
		}

		private void ContentPage_Appearing(object sender, EventArgs e)
		{
			adTask = CheckAdsAsync();
		}

		public async Task WaitAdAndClose()
		{
			// Null when the page has not appeared yet or the task was already awaited.
			if (adTask != null)
			{
				await adTask;
				adTask = null;
			}
			if (Navigation.ModalStack.Count > 0 && Navigation.ModalStack[Navigation.ModalStack.Count - 1] == this)
			{
				await Navigation.PopModalAsync();
			}
			else
			{
				// 防止DeepLink后无法返回
				Navigation.RemovePage(this);
			}
		}
	}
}
