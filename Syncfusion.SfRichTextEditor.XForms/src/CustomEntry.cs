/*
 * Entry subclass adding only a settable RichTextEditor link, which the empty constructor leaves
 * unset.
 */
using Xamarin.Forms;

namespace Syncfusion.XForms.RichTextEditor
{
    internal class CustomEntry : Entry
    {
        internal SfRichTextEditor RichTextEditor
        {
            get;
            set;
        }
        internal CustomEntry()
        {
            
        }
    }
}
