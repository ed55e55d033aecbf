/*
 * Shows a kaomoji collection backed by the static daily-reward service, which every method reads
 * without a null check. On appearing, the page may randomly unlock a starter set, then lists the
 * unlocked kaomojis by group, padded with locked placeholders. When the service allows a reward,
 * the user opens a picker and receives one random new kaomoji. A timer keeps the status label
 * current, and a light-ray image spins until the page disappears. Tapping an unlocked kaomoji
 * copies it to the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XFCom;
using XFCom.ObreRex.Models;
using XFCom.ObreRex.Services;
using XFCom.Views;

namespace XFCom.ObreRex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultObreRexPage : ContentPage
    {
        /// <summary>
        /// Fallback for FirstUnlockCount; subclasses change the starter size by overriding that
        /// property, since CheckFirstUnlock reads the property and not this constant.
        /// </summary>
        public const int DefaultFirstUnlockCount = 10;

        /// <summary>
        /// Holds the open result panel's completion: it is completed with false when a newer result
        /// replaces the panel, with true when the user dismisses it, and is null while no panel is
        /// shown.
        /// </summary>
        protected TaskCompletionSource<bool> resultDismissedTask;
        protected bool wasFirstUnlock;
        protected System.Threading.CancellationTokenSource animationCts;

        internal static readonly ImageResourceExtension LightrayImageResource = XFComObreRexUtils.CreateLightrayImageResource();

        public DefaultObreRexPage()
        {
            InitializeComponent();

            // Repeated refresh so the countdown text in the unlock label keeps moving while the
            // page is open.
            this.SetTimer(_ =>
            {
                OnCountdownTimer();
            }, 1000);

            // The picker always offers four identical locked placeholders.
            SetUnlockPickList();
        }

        /// <summary>Number of kaomojis unlocked on first loading the page.</summary>
        public virtual int FirstUnlockCount => DefaultFirstUnlockCount;

        protected virtual void OnCountdownTimer()
        {
            var service = XFComObreRexUtils.DailyRewardService;
            var label = lblUnlock;
            // UnlockedAll is checked before CanGetReward, so a finished collection shows the
            // all-unlocked text even if a reward would otherwise be due.
            if (service.UnlockedAll)
            {
                label.Text = "KaomojiUnlockedAll".Loc();
                label.TextColor = Color.Black;
            }
            else if (service.CanGetReward)
            {
                label.Text = "KaomojiUnlock".Loc();
                label.TextColor = Color.Blue;
            }
            else
            {
                label.Text = "KaomojiComeback".Loc(service.NextUnlockTimeCountdown);
                label.TextColor = Color.LightGray;
            }
        }

        public virtual void ContentPage_Appearing(object sender, System.EventArgs e)
        {
            // A new token source is made on each appearance and cancelled on disappearing. The
            // loop checks it only between turns, so a rotation already under way still runs to its
            // end.
            var cts = animationCts = new System.Threading.CancellationTokenSource();
            AnimateLightrayAsync(cts.Token);

            // The starter set is unlocked before the list loads, so it shows up in the list at
            // once.
            wasFirstUnlock = CheckFirstUnlock();
            LoadUnlockList();

            if (wasFirstUnlock)
            {
                var first = XFComObreRexUtils.DailyRewardService.GetUnlockedRewards<Kaomoji>().First();
                ShowResult("KaomojiFirstUnlock".Loc(), first.Content);
            }
        }

        protected virtual void SetUnlockPickList()
        {
            var items = new List<Kaomoji>();
            for (var i = 0; i < 4; i++)
            {
                items.Add(Kaomoji.LockedKaomoji);
            }

            ListPickKaomoji.ItemsSource = items;
        }


        public virtual bool CheckFirstUnlock()
        {
            var service = XFComObreRexUtils.DailyRewardService;

            if (!service.IsFirstTime)
            {
                return false;
            }

            // Unlock some.
            var total = service.GetAllRewards<Kaomoji>().Count();
            var indices = new HashSet<int>();
            var rand = new Random();
            // Both bounds keep the loop finite: with 6 rewards it collects all 6 indices, and with
            // 50 it stops at 10 distinct indices from 0 to 49. Repeated draws fall into the
            // HashSet and are not counted twice.
            while (indices.Count < total && indices.Count < this.FirstUnlockCount)
            {
                indices.Add(rand.Next(total));
            }

            service.UnlockRewards(indices);

            return true;
        }


        public virtual void LoadUnlockList()
        {
            // Kaomojis are grouped by their Group object, and each group copies its name, index
            // and total count, then is sorted by index.
            var rewards = XFComObreRexUtils.DailyRewardService.GetUnlockedRewards<Kaomoji>()
                .GroupBy(q => q.Group, (grp, items) => new KaomojiGroup(items)
                {
                    Name = grp.Name,
                    Index = grp.Index,
                    TotalCount = grp.TotalCount,
                })
                .OrderBy(q => q.Index).ToList();

            foreach (var group in rewards)
            {
                // Pads each group to its full size, so locked slots stay visible; for example, 3
                // of 8 unlocked gets 5 placeholders appended.
                while (group.Count < group.TotalCount)
                {
                    group.Add(Kaomoji.LockedKaomoji);
                }
            }

            ListUnlockedKaomoji.ItemsSource = rewards;
        }

        /// <summary>Make the lightray keep circling.</summary>
        protected virtual async Task AnimateLightrayAsync(System.Threading.CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                await LightRayImage.RotateTo(360, 30000);
                // Snaps back to 0 instantly, so that the next 360-degree turn starts again from 0.
                await LightRayImage.RotateTo(0, 0);
            }
        }

        private void ContentPage_Disappearing(object sender, System.EventArgs e)
        {
            animationCts?.Cancel();
        }

        protected virtual void ShowResult(string text, string kaomoji)
        {
            if (resultDismissedTask != null)
            {
                resultDismissedTask.SetResult(false);
            }

            this.UnlockResultText.Text = text;
            this.UnlockResultKaomojiText.Text = kaomoji;
            resultDismissedTask = new TaskCompletionSource<bool>();
            PanelUnlockResult.IsVisible = true;
        }

        protected virtual void ResultDismissedClicked(object sender, System.EventArgs e)
        {
            PanelUnlockResult.IsVisible = false;
            // Clearing the field means a later ShowResult finds no pending task to complete with
            // false.
            resultDismissedTask?.TrySetResult(true);
            resultDismissedTask = null;
        }

        protected virtual async Task OnKaomojiTapped(Element sender)
        {
            // Taps on anything that is not a Kaomoji, or on a locked placeholder, do nothing.
            if (!(sender?.BindingContext is Kaomoji item))
            {
                return;
            }

            if (item.IsLocked)
            {
                return;
            }

            var content = item.Content;
            await Clipboard.SetTextAsync(content);
            XFCommonUtils.Ui.ShowToast("KaomojiCopied".Loc(content));
        }

        protected virtual void OnUnlockButtonRequested()
        {
            var service = XFComObreRexUtils.DailyRewardService;
            if (!service.CanGetReward)
            {
                return;
            }

            PickPanel.IsVisible = true;
        }

        protected virtual void UnlockKaomojiRequested()
        {
            // The picker is hidden first, even when no unlock follows.
            PickPanel.IsVisible = false;

            var unlocked = UnlockKaomoji();
            // UnlockKaomoji returns null when no reward is available, as for a second quick tap.
            if (unlocked == null)
                return;
            ShowResult("KaomojiNewUnlock".Loc(), unlocked.Content);
            LoadUnlockList();
        }

        public virtual Kaomoji UnlockKaomoji()
        {
            var service = XFComObreRexUtils.DailyRewardService;
            if (!service.CanGetReward)
            {
                return null;
            }

            // Draws random indices until one is not yet unlocked.
            var indices = new HashSet<int>(service.UnlockedIndices);
            var total = service.TotalRewards;
            var rand = new Random();
            int index;
            do
            {
                index = rand.Next(total);
            } while (indices.Contains(index));

            service.LastUnlockTime = DateTimeOffset.Now;
            var unlocked = service.UnlockReward<Kaomoji>(index);
            service.SetUnlockTimestamps();

            return unlocked;
        }

        private async void OnUnlockedKaomojiTapped(object sender, EventArgs e)
        {
            // A sender that is not an Element arrives as null, and OnKaomojiTapped ignores it.
            await OnKaomojiTapped(sender as Element);
        }

        private void OnUnlockTapped(object sender, EventArgs e)
        {
            OnUnlockButtonRequested();
        }

        private void OnPickKaomojiTapped(object sender, EventArgs e)
        {
            // Every placeholder leads to the same random unlock; which one is tapped does not
            // choose the kaomoji.
            UnlockKaomojiRequested();
        }
    }

}
