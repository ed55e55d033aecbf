// Stand-in for the vendor's SfRichTextEditor: the text in a Label under a toolbar of bold, italic and font size.
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace Syncfusion.XForms.RichTextEditor
{
    public class SfRichTextEditor : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SfRichTextEditor));
        public static readonly BindableProperty ReadOnlyProperty = BindableProperty.Create(nameof(ReadOnly), typeof(bool), typeof(SfRichTextEditor), false);
        public static readonly BindableProperty ShowToolbarProperty = BindableProperty.Create(nameof(ShowToolbar), typeof(bool), typeof(SfRichTextEditor), true);
        public static readonly BindableProperty DefaultFontProperty = BindableProperty.Create(nameof(DefaultFont), typeof(string), typeof(SfRichTextEditor));

        readonly Label label = new Label();
        readonly ToolbarContainer container;
        readonly Label separator = new Label { WidthRequest = 1 };
        ToolbarSettings toolbarSettings;

        public SfRichTextEditor()
        {
            // The Text is shown as-is in a Label, so any HTML markup in it appears as literal
            // characters, unlike the real editor, which renders its HTML content.
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            label.SetBinding(Label.FontFamilyProperty, new Binding(nameof(DefaultFont), source: this));
            SFRTEView = new RichTextView { Content = label };
            container = new ToolbarContainer(Toolbar);
            container.SetBinding(IsVisibleProperty, new Binding(nameof(ShowToolbar), source: this));
            Toolbar.Add(new SfButtonItemExt("B", () => ToggleFont(FontAttributes.Bold)));
            Toolbar.Add(new SfButtonItemExt("I", () => ToggleFont(FontAttributes.Italic)));
            Toolbar.Children.Add(separator);
            var sizes = new SfComboBoxExt("Size", () => container.SubToolbarGrid.IsVisible = !container.SubToolbarGrid.IsVisible && !ReadOnly);
            Toolbar.Add(sizes);
            foreach (var size in new[] { 12, 14, 18, 24 })
            {
                var choice = new SfButton { Text = size.ToString() };
                choice.Clicked += (s, e) =>
                {
                    // The chosen size is applied to the whole label at once, unlike the real
                    // editor, which sizes only the selected text.
                    label.FontSize = size;
                    sizes.ComboBox.Text = choice.Text;
                    container.SubToolbarGrid.IsVisible = false;
                };
                container.SubToolbar.Children.Add(choice);
            }
            Content = new StackLayout { Children = { container, SFRTEView } };
            ToolbarSettings = new ToolbarSettings();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool ReadOnly
        {
            get => (bool)GetValue(ReadOnlyProperty);
            set => SetValue(ReadOnlyProperty, value);
        }

        public bool ShowToolbar
        {
            get => (bool)GetValue(ShowToolbarProperty);
            set => SetValue(ShowToolbarProperty, value);
        }

        public string DefaultFont
        {
            get => (string)GetValue(DefaultFontProperty);
            set => SetValue(DefaultFontProperty, value);
        }

        public ToolbarSettings ToolbarSettings
        {
            get => toolbarSettings;
            set
            {
                toolbarSettings = value;
                value.Parent = this;
                // Colours set on the settings before they were attached are applied here.
                foreach (var view in new View[] { Toolbar, container.ToolbarGrid, container.SubToolbarGrid, container.SubToolbar })
                {
                    view.BackgroundColor = value.ToolbarBackgroundColor;
                }
                container.ToolbarGridBorder.BackgroundColor = container.ToolbarGridBottomBorder.BackgroundColor = value.ToolbarBorderColor;
                separator.BackgroundColor = value.ToolbarLineSeparatorColor;
                foreach (var item in Toolbar.ToolbarItems)
                {
                    item.Button.BackgroundColor = value.BackgroundColor;
                    item.Button.TextColor = value.TextColor;
                }
            }
        }

        public RichTextToolbar Toolbar { get; } = new RichTextToolbar();

        public RichTextView SFRTEView { get; }

        public bool IsThemeApplied { get; set; }

        public ToolbarContainer GetToolbarContainer()
        {
            return container;
        }

        void ToggleFont(FontAttributes attribute)
        {
            // A read-only document keeps its formatting; the stand-in formats the whole text.
            if (!ReadOnly)
            {
                label.FontAttributes ^= attribute;
            }
        }
    }
}
