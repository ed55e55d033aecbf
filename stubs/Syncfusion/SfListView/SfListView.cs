// Stand-in for the vendor's SfListView: a stack of the template's views, one per item, each tappable.
using System;
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum SelectionMode
    {
        None,
        Single,
        Multiple
    }

    public enum AutoFitMode
    {
        None,
        Height,
        DynamicHeight
    }

    public enum ScrollToPosition
    {
        MakeVisible,
        Start,
        Center,
        End
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public object ItemData { get; set; }
    }

    public class LayoutManager
    {
        // Nothing scrolls on the stand-in screen; the row asked for is only remembered.
        public int ScrolledRowIndex { get; private set; } = -1;

        public void ScrollToRowIndex(int rowIndex, ScrollToPosition position, bool disableAnimation)
        {
            ScrolledRowIndex = rowIndex;
        }
    }

    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), propertyChanged: Rebuild);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), propertyChanged: Rebuild);
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(ItemsLayoutOrientation), typeof(SfListView), ItemsLayoutOrientation.Vertical, propertyChanged: Rebuild);
        /// <summary>
        /// SelectionMode, AutoFitMode and IsScrollBarVisible are only stored here; nothing in this
        /// stub selects rows, sizes them or shows a scroll bar.
        /// </summary>
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);
        public static readonly BindableProperty AutoFitModeProperty = BindableProperty.Create(nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView), AutoFitMode.None);
        public static readonly BindableProperty IsScrollBarVisibleProperty = BindableProperty.Create(nameof(IsScrollBarVisible), typeof(bool), typeof(SfListView), true);

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public LayoutManager LayoutManager { get; } = new LayoutManager();

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public ItemsLayoutOrientation Orientation
        {
            get => (ItemsLayoutOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public AutoFitMode AutoFitMode
        {
            get => (AutoFitMode)GetValue(AutoFitModeProperty);
            set => SetValue(AutoFitModeProperty, value);
        }

        public bool IsScrollBarVisible
        {
            get => (bool)GetValue(IsScrollBarVisibleProperty);
            set => SetValue(IsScrollBarVisibleProperty, value);
        }

        /// <summary>
        /// Unlike the real SfListView, this stub does not listen for collection changes. It
        /// rebuilds every row only when ItemsSource, ItemTemplate or Orientation is set, so items
        /// added to or removed from the same collection stay unseen until the source is set again.
        /// </summary>
        static void Rebuild(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (SfListView)bindable;
            var stack = new StackLayout { Orientation = list.Orientation == ItemsLayoutOrientation.Horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical };
            if (list.ItemsSource != null && list.ItemTemplate != null)
            {
                foreach (var item in list.ItemsSource)
                {
                    var content = list.ItemTemplate.CreateContent();
                    var view = content as View ?? (content as ViewCell)?.View;
                    view.BindingContext = item;
                    var tap = new TapGestureRecognizer();
                    tap.Tapped += (s, e) => list.ItemTapped?.Invoke(list, new ItemTappedEventArgs { ItemData = item });
                    view.GestureRecognizers.Add(tap);
                    stack.Children.Add(view);
                }
            }
            list.Content = stack;
        }
    }
}
