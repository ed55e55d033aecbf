using System;
using Xamarin.Forms;

namespace FileExplorer.Pages.Common
{
    // A label with a switch beside it.
    public class SwitchPair : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SwitchPair),
            propertyChanged: (b, o, n) => ((SwitchPair)b).label.Text = (string)n);

        /// <summary>
        /// Defaults to TwoWay, so a binding without a mode still writes toggles back to its source.
        /// </summary>
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(SwitchPair), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SwitchPair)b).toggle.IsToggled = (bool)n);

        readonly Label label = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };
        readonly Switch toggle = new Switch();

        public event EventHandler<ToggledEventArgs> Toggled;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool IsToggled
        {
            get => (bool)GetValue(IsToggledProperty);
            set => SetValue(IsToggledProperty, value);
        }

        public SwitchPair()
        {
            toggle.Toggled += (s, e) =>
            {
                // Writing IsToggled pushes the same value back into the switch. That raises no
                // second Toggled, because a bindable property ignores an unchanged value.
                IsToggled = e.Value;
                // Raised after IsToggled is updated, so handlers read the new state.
                Toggled?.Invoke(this, e);
            };
            // A disabled pair (a category while "All" is on) must not be toggled.
            toggle.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabled), source: this));
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { label, toggle } };
        }
    }
}
