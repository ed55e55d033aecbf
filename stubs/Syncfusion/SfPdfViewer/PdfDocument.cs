// Stand-in for the vendor's PdfDocument: the converted pages, saved as a plain PDF.
using System;
using System.Collections.Generic;
using System.IO;

namespace Syncfusion.Pdf
{
    public class PdfDocument : IDisposable
    {
        readonly List<List<string>> pages;

        internal PdfDocument(IEnumerable<List<string>> sections)
        {
            pages = PlainPdf.Paginate(sections);
        }

        public void Save(Stream stream)
        {
            PlainPdf.Write(pages, stream);
        }

        public void Dispose()
        {
        }
    }
}
