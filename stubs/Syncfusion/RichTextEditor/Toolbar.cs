// Stand-in for the vendor's editor toolbar: its container, grids, borders and items, built from Forms views.
using System;
using System.Collections.Generic;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace Syncfusion.XForms.RichTextEditor
{
    public class RichTextToolbar : StackLayout
    {
        public List<ToolbarItemExt> ToolbarItems { get; } = new List<ToolbarItemExt>();

        public RichTextToolbar()
        {
            Orientation = StackOrientation.Horizontal;
        }

        internal void Add(ToolbarItemExt item)
        {
            ToolbarItems.Add(item);
            Children.Add(item.View);
        }
    }

    public class ToolbarContainer : StackLayout
    {
        public BoxView ToolbarGridBorder { get; } = new BoxView { HeightRequest = 1 };

        public Grid ToolbarGrid { get; } = new Grid();

        // Holds a combo box's drop-down choices while it is open.
        public Grid SubToolbarGrid { get; } = new Grid { IsVisible = false };

        public StackLayout SubToolbar { get; } = new StackLayout { Orientation = StackOrientation.Horizontal };

        public BoxView ToolbarGridBottomBorder { get; } = new BoxView { HeightRequest = 1 };

        public ToolbarContainer(View toolbar)
        {
            Spacing = 0;
            ToolbarGrid.Children.Add(toolbar);
            SubToolbarGrid.Children.Add(SubToolbar);
            Children.Add(ToolbarGridBorder);
            Children.Add(ToolbarGrid);
            Children.Add(SubToolbarGrid);
            Children.Add(ToolbarGridBottomBorder);
        }
    }

    public class ToolbarItemExt
    {
        public SfButton Button { get; }

        internal View View { get; set; }

        public ToolbarItemExt(string text, Action tapped)
        {
            Button = new SfButton { Text = text };
            Button.Clicked += (s, e) => tapped();
            View = Button;
        }
    }

    public class SfButtonItemExt : ToolbarItemExt
    {
        public Frame Border { get; }

        public SfButtonItemExt(string text, Action tapped) : base(text, tapped)
        {
            Border = new Frame { Padding = 0, HasShadow = false, Content = Button };
            View = Border;
        }
    }

    public class SfComboBoxExt : ToolbarItemExt
    {
        public SfComboBox.XForms.SfComboBox ComboBox { get; } = new SfComboBox.XForms.SfComboBox();

        public SfComboBoxExt(string text, Action tapped) : base(text, tapped)
        {
            View = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { Button, ComboBox } };
        }
    }

    // Stand-in for the platform view that shows the document: a Label instead of a web view.
    public class RichTextView : ContentView
    {
        public object NativeObject => Content;
    }
}
