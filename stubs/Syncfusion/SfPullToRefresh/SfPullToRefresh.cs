// Stand-in for the vendor's SfPullToRefresh: Xamarin.Forms' RefreshView does the pulling.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfPullToRefresh.XForms
{
    public class SfPullToRefresh : ContentView
    {
        public static readonly BindableProperty PullableContentProperty = BindableProperty.Create(nameof(PullableContent), typeof(View), typeof(SfPullToRefresh),
            propertyChanged: (b, o, n) => ((SfPullToRefresh)b).refresh.Content = (View)n);
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(SfPullToRefresh), false,
            BindingMode.TwoWay, propertyChanged: OnIsRefreshingChanged);

        readonly RefreshView refresh = new RefreshView();
        bool settingFromCode;

        public event EventHandler Refreshing;

        public SfPullToRefresh()
        {
            refresh.Refreshing += OnPulled;
            Content = refresh;
        }

        public View PullableContent
        {
            get => (View)GetValue(PullableContentProperty);
            set => SetValue(PullableContentProperty, value);
        }

        public bool IsRefreshing
        {
            get => (bool)GetValue(IsRefreshingProperty);
            set => SetValue(IsRefreshingProperty, value);
        }

        static void OnIsRefreshingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var pull = (SfPullToRefresh)bindable;
            pull.settingFromCode = true;
            pull.refresh.IsRefreshing = (bool)newValue;
            pull.settingFromCode = false;
        }

        void OnPulled(object sender, EventArgs e)
        {
            // RefreshView raises this whenever IsRefreshing turns true; only a user's pull counts,
            // or a page that refreshes from code on every listing would loop.
            if (settingFromCode)
            {
                return;
            }
            IsRefreshing = true;
            Refreshing?.Invoke(this, EventArgs.Empty);
        }
    }
}
