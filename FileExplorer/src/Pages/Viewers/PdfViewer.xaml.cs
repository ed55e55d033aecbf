/*
 * Shows a file in a PDF viewer control, either opening it directly or first converting a Word,
 * Excel or PowerPoint file to an in-memory PDF. The caller sets OpeningFile and at most one
 * conversion flag before calling LoadAsync. LoadAsync then starts ConvertAsync on the main thread.
 * Reading and converting run on a worker thread through LoadContent. Each converter turns any
 * failure into an ArgumentException with a localized message, which ConvertAsync shows as a toast
 * before stopping the loader.
 */
using System;
using FileExplorer.Services;
using System.Threading.Tasks;
using System.IO;
using Syncfusion.OfficeChart;
using Syncfusion.Pdf;
using Syncfusion.XlsIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.XlsIORenderer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XFCom;
using Xamarin.Essentials;
using Syncfusion.Presentation;
using Syncfusion.PresentationRenderer;

namespace FileExplorer.Pages.Viewers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfViewer : ContentPage, ILoadable
    {
        public PlatformFile OpeningFile { get; set; }
        public bool ShouldConvertFromDocx { get; set; }
        public bool ShouldConvertFromXlsx { get; set; }
        public bool ShouldConvertFromPptx { get; set; }

        public PdfViewer()
        {
            InitializeComponent();
        }

        public async Task LoadAsync()
        {
            // Without a file the method returns before the loader is touched.
            if (OpeningFile == null)
                return;
            // ConvertAsync is started on the main thread but not awaited, so LoadAsync completes
            // before the document appears.
            MainThread.InvokeOnMainThreadAsync(ConvertAsync);
            await Task.CompletedTask;
        }
        public async Task ConvertAsync()
        {
            try
            {
                // LoadContent does the file reading and any conversion inside Task.Run, and the
                // viewer and title are set once it returns.
                var stream = await LoadContent();
                viewer.LoadDocument(stream);
                Title = OpeningFile.Name;
            }
            catch (ArgumentException e)
            {
                // Converter failures arrive as ArgumentException already carrying a localized
                // message, which is shown unchanged.
                XFCommonUtils.Ui.ShowToast(e.Message);
            }
            catch (Exception)
            {
                // Every other exception type gets the same generic localized message.
                XFCommonUtils.Ui.ShowToast("pdfUnknownError".Loc());
            }
            finally
            {
                // The loader is stopped on success and on failure alike, and the change is
                // marshalled to the main thread.
                MainThread.InvokeOnMainThreadAsync(() => loader.IsRunning = false);
            }
        }

        private async Task<Stream> LoadContent()
        {
            return await Task.Run(() =>
{
    var file = OpeningFile;
    // The flags are checked in the order docx, xlsx, pptx, and the first one set wins; with none
    // set the file is opened as a PDF unchanged.
    if (ShouldConvertFromDocx)
        return ConvertWordToPdf(file);
    else if (ShouldConvertFromXlsx)
        return ConvertXlsxToPdf(file);
    else if (ShouldConvertFromPptx)
        return ConvertPptToPdf(file);
    else
        return OpenPdf(file);
});
        }

        private Stream OpenPdf(PlatformFile file)
        {
            // The stream goes straight to the viewer and is not disposed in this class.
            return file.OpenRead();
        }

        private Stream ConvertWordToPdf(PlatformFile file)
        {
            try
            {
                PdfDocument pdfDocument;
                using (var stream = file.OpenRead())
                {
                    using (WordDocument wordDocument = new WordDocument(stream, Syncfusion.DocIO.FormatType.Automatic))
                    {
                        using (DocIORenderer renderer = new DocIORenderer())
                        {
                            // Charts in the document are drawn into the PDF as JPEG images.
                            renderer.Settings.ChartRenderingOptions.ImageFormat = ExportImageFormat.Jpeg;
                            pdfDocument = renderer.ConvertToPDF(wordDocument);
                        }
                    }
                }
                // Saving to a memory stream lets the file stream and Word objects be disposed
                // before the viewer reads the result.
                MemoryStream output = new MemoryStream();
                using (pdfDocument)
                {
                    pdfDocument.Save(output);
                }
                // After Save the position is at the end, so the stream is rewound for the viewer
                // to read from the start.
                output.Seek(0, SeekOrigin.Begin);
                return output;
            }
            catch
            {
                // A failure while opening, converting or saving becomes this exception, and the
                // original is not kept as an inner exception.
                throw new ArgumentException("docxConvertError".Loc());
            }
        }

        private Stream ConvertPptToPdf(PlatformFile file)
        {
            try
            {
                PdfDocument pdfDocument;
                using (var stream = file.OpenRead())
                {
                    // Same steps as the Word path; the presentation is closed before the PDF is
                    // saved.
                    using (IPresentation pres = Presentation.Open(stream))
                    {
                        pdfDocument = PresentationToPdfConverter.Convert(pres);
                    }
                }
                MemoryStream output = new MemoryStream();
                using (pdfDocument)
                {
                    pdfDocument.Save(output);
                }
                output.Seek(0, SeekOrigin.Begin);
                return output;
            }
            catch
            {
                throw new ArgumentException("pptxConvertError".Loc());
            }
        }

        private Stream ConvertXlsxToPdf(PlatformFile file)
        {
            try
            {
                PdfDocument pdfDocument;
                using (var stream = file.OpenRead())
                {
                    using (ExcelEngine excelEngine = new ExcelEngine())
                    {
                        IWorkbook workbook = excelEngine.Excel.Workbooks.Open(stream);
                        XlsIORenderer renderer = new XlsIORenderer();
                        // Conversion happens inside the engine's using block, before the engine is
                        // disposed.
                        pdfDocument = renderer.ConvertToPDF(workbook);
                    }
                }
                MemoryStream output = new MemoryStream();
                using (pdfDocument)
                {
                    pdfDocument.Save(output);
                }
                output.Seek(0, SeekOrigin.Begin);
                return output;
            }
            catch
            {
                throw new ArgumentException("xlsxConvertError".Loc());
            }
        }
    }
}
