// Stand-in for the vendor's drop-down button settings (the arrow button of a combo box).
using Xamarin.Forms;

namespace Syncfusion.Buttons.XForms
{
    public class DropDownButtonSettings
    {
        public Color BackgroundColor { get; set; }
    }
}
