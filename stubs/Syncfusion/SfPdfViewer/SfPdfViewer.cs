// Stand-in for the vendor's SfPdfViewer: shows a PDF's page count and each page's text, as labels; PdfPig reads the PDF.
using System.IO;
using System.Linq;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : ContentView
    {
        public void LoadDocument(Stream stream)
        {
            // PdfPig needs a seekable stream; the viewer owns the stream it is handed, so it closes it once read.
            var memory = new MemoryStream();
            stream.CopyTo(memory);
            stream.Dispose();
            using var pdf = UglyToad.PdfPig.PdfDocument.Open(memory.ToArray());
            var pages = pdf.NumberOfPages;
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        new Label { Text = pages == 1 ? "1 page" : pages + " pages" },
                        new Label { Text = string.Join("\n", pdf.GetPages().Select(p => ContentOrderTextExtractor.GetText(p))) }
                    }
                }
            };
        }
    }
}
