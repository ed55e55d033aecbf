/*
 * Exposes one member, GetCulture, returning whatever CultureInfo an implementation chooses.
 */
using System.Globalization;

namespace Syncfusion.XForms.RichTextEditor
{
    internal interface IResource
    {
        CultureInfo GetCulture();
    }
}
