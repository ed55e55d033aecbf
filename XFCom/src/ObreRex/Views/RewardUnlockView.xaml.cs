/*
 * Shows a full-view reward panel with a title, a centred list of framed text items and a slowly
 * spinning light-ray image, and lets the caller await its closing. ShowAsync resolves any earlier
 * pending task with false, stops the earlier spin, starts a new one and returns a fresh task.
 * OnBackRequested, reached from OnBackPressed or OnBackButtonClick, hides the view, stops the spin
 * and resolves the task with true.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XFCom.ObreRex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RewardUnlockView : ContentView
    {
        /// <summary>
        /// Built on the first ShowAsync and reused by every later call.
        /// </summary>
        private XFCom.Views.ImageResourceExtension lightRaySrc;

        //
        // Returned task will have a result value of True when closed via OnBackRequested,
        // False when replaced by another call to ShowAsync.
        //
        private TaskCompletionSource<bool> tcs;

        /// <summary>
        /// Each showing gets its own source, so cancelling one spin loop leaves a newer one
        /// running.
        /// </summary>
        private CancellationTokenSource lightRayCts;
        public RewardUnlockView()
        {
            InitializeComponent();
        }

        public virtual Task ShowAsync(string title, IEnumerable<string> contents)
        {
            #region Cancel a previous call that is still pending

            // Cancel pending action
            if (tcs != null)
            {
                // TrySetResult, not SetResult, so a task that is already resolved does not throw.
                tcs.TrySetResult(false);
            }

            if (lightRayCts != null)
            {
                lightRayCts.Cancel();
            }
            #endregion

            // Create new TaskCompletionSource to represent return back to ContentPage.
            tcs = new TaskCompletionSource<bool>();

            #region Prepare image resource

            if (lightRaySrc == null)
            {
                lightRaySrc = XFComObreRexUtils.CreateLightrayImageResource();
            }

            imgLightRay.Source = lightRaySrc.ProvideValue();
            #endregion
            #region Start light ray animation

            // AnimateLightRay is not awaited, so ShowAsync returns straight away while the spin
            // keeps running.
            lightRayCts = new CancellationTokenSource();
            AnimateLightRay(lightRayCts.Token);
            #endregion

            // Set and show text
            TitleText.Text = title;
            SetItemList(contents);

            this.IsVisible = true;
            return tcs.Task;
        }

        protected virtual void SetItemList(IEnumerable<string> items)
        {
            // Clearing first stops items from an earlier call from piling up under the new ones.
            ItemList.Children.Clear();
            foreach (var text in items)
            {
                // Frame
                var frame = new Frame()
                {
                    HasShadow = true,
                    CornerRadius = 5f,
                    Padding = new Thickness(10, 5),
                    Margin = new Thickness(0, 5),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Content = new Label()
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Text = text,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center
                    }
                };

                ItemList.Children.Add(frame);
            }
        }

        protected virtual async Task AnimateLightRay(CancellationToken token)
        {
            // https://forums.xamarin.com/discussion/67389/rotating-spinning-an-image-for-a-few-seconds-and-then-stopping-xamarin-forms
            while (!token.IsCancellationRequested)
            {
                await imgLightRay.RotateTo(360, 30000);
                // Snapping back to 0 gives the next RotateTo(360) a full turn; left at 360, it
                // would have nothing to rotate.
                await imgLightRay.RotateTo(0, 0);
            }
        }

        // Return back to ContentPage
        public virtual void OnBackRequested()
        {
            // OnBackRequested expects ShowAsync to have run since the last close, because it uses
            // lightRayCts and tcs without checking for null.
            this.IsVisible = false;

            // Stop light ray animation
            lightRayCts.Cancel();
            lightRayCts = null;

            // return back to ContentPage
            tcs.TrySetResult(true);
            tcs = null;
        }

        // (Android back press) Closes the view when it is visible
        public virtual bool OnBackPressed()
        {
            // Returns true only when the press closed the view, so the caller can handle it
            // otherwise.
            if (IsVisible)
            {
                OnBackRequested();
                return true;
            }
            else
            {
                return false;
            }
        }

        private void OnBackButtonClick(object sender, EventArgs e)
        {
            OnBackRequested();
        }
    }
}
