/*
 * Shows a file's text in an editor. LoadAsync reads the whole file as UTF-8, puts it into the
 * content control and shows its character count. With no file, or on any read error, the content
 * is cleared and the count shows 0; errors also raise a localized toast with the exception
 * message. IsCode switches the font to monospace after loading, whichever branch ran.
 */
using System;
using FileExplorer.Services;
using System.IO;
using System.Threading.Tasks;
using System.Text;
using Syncfusion.XForms.RichTextEditor;
using XFCom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FileExplorer.Pages.Viewers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextViewer : ContentPage, ILoadable
    {
        public PlatformFile OpeningFile { get; set; }
        public bool IsCode { get; set; }

        public TextViewer()
        {
            InitializeComponent();
        }

        public async Task LoadAsync()
        {
            var file = OpeningFile;
            try
            {
                if (file != null)
                {
                    Title = file.Name;
                    using (Stream stream = OpeningFile.OpenRead())
                    {
                        using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                        {
                            string data = await reader.ReadToEndAsync();
                            txtContent.Text = data;
                            // This counts UTF-16 characters of the decoded string, not bytes: "é"
                            // takes two bytes in UTF-8 but counts as 1.
                            lblCharCount.Text = data.Length.ToString();
                        }
                    }
                }
                else
                {
                    txtContent.Text = "";
                    lblCharCount.Text = "0";
                }
            }
            catch (Exception e)
            {
                XFCommonUtils.Ui.ShowToast("problemOpening".Loc(e.Message));
                txtContent.Text = "";
                lblCharCount.Text = "0";
            }
            if (IsCode)
                txtContent.DefaultFont = "monospace";
        }
    }
}
