// Stand-in for the vendor's SfComboBox: a label showing the chosen text, with the colours the editor's toolbar sets.
using Syncfusion.Buttons.XForms;
using Xamarin.Forms;

namespace Syncfusion.SfComboBox.XForms
{
    public class SfComboBox : ContentView
    {
        readonly Label label = new Label();

        public SfComboBox()
        {
            Content = label;
        }

        public string Text
        {
            get => label.Text;
            set => label.Text = value;
        }

        public Color TextColor
        {
            get => label.TextColor;
            set => label.TextColor = value;
        }

        // The drop-down list is never opened here; its colours are only kept.
        public Color DropDownBackgroundColor { get; set; }

        public Color DropDownTextColor { get; set; }

        public DropDownButtonSettings DropDownButtonSettings { get; } = new DropDownButtonSettings();
    }
}
