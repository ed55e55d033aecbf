// Stand-in for the vendor's Word library (DocIO) and its PDF renderer: the paragraphs of word/document.xml.
using System;
using System.Collections.Generic;
using System.IO;
using Syncfusion.OfficeChart;
using Syncfusion.Pdf;

namespace Syncfusion.OfficeChart
{
    public enum ExportImageFormat
    {
        Jpeg
    }
}

namespace Syncfusion.DocIO
{
    public enum FormatType
    {
        Automatic
    }
}

namespace Syncfusion.DocIO.DLS
{
    public class WordDocument : IDisposable
    {
        internal List<string> Paragraphs { get; }

        /// <summary>
        /// The FormatType is ignored and only a .docx zip package is read, unlike the real DocIO,
        /// which also opens other Word formats such as .doc.
        /// </summary>
        public WordDocument(Stream stream, FormatType type)
        {
            using (var zip = OfficePackage.Open(stream, "word/document.xml"))
            {
                Paragraphs = OfficePackage.Paragraphs(OfficePackage.Load(zip, "word/document.xml"), "p", "t");
            }
        }

        public void Dispose()
        {
        }
    }
}

namespace Syncfusion.DocIORenderer
{
    public class ChartRenderingOptions
    {
        // Charts are not drawn by the stand-in; the format is only kept.
        public ExportImageFormat ImageFormat { get; set; } = ExportImageFormat.Jpeg;
    }

    public class DocIORendererSettings
    {
        public ChartRenderingOptions ChartRenderingOptions { get; } = new ChartRenderingOptions();
    }

    public class DocIORenderer : IDisposable
    {
        public DocIORendererSettings Settings { get; } = new DocIORendererSettings();

        public PdfDocument ConvertToPDF(DocIO.DLS.WordDocument document)
        {
            return new PdfDocument(new[] { document.Paragraphs });
        }

        public void Dispose()
        {
        }
    }
}
