// Stand-in for the vendor's SfPdfViewer: shows a PDF's page count and the text it can read, as labels.
using System.IO;
using Syncfusion.Pdf;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : ContentView
    {
        public void LoadDocument(Stream stream)
        {
            // The viewer owns the stream it is handed, so it closes it once read.
            var (pages, lines) = PlainPdf.Read(stream);
            stream.Dispose();
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        new Label { Text = pages == 1 ? "1 page" : pages + " pages" },
                        new Label { Text = string.Join("\n", lines) }
                    }
                }
            };
        }
    }
}
