// Stand-in for the vendor's PowerPoint library and its PDF converter: the text paragraphs of each slide.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syncfusion.Pdf;

namespace Syncfusion.Presentation
{
    public interface IPresentation : IDisposable
    {
    }

    public class Presentation : IPresentation
    {
        internal List<List<string>> Slides { get; }

        Presentation(Stream stream)
        {
            using (var zip = OfficePackage.Open(stream, "ppt/presentation.xml"))
            {
                // Slides are taken in part-number order, not the order listed in presentation.xml
                // as PowerPoint shows them, and only their text is read.
                Slides = OfficePackage.NumberedParts(zip, "ppt/slides/", "slide").Select(part => OfficePackage.Paragraphs(OfficePackage.Load(zip, part), "p", "t")).ToList();
            }
        }

        public static IPresentation Open(Stream stream)
        {
            return new Presentation(stream);
        }

        public void Dispose()
        {
        }
    }
}

namespace Syncfusion.PresentationRenderer
{
    public static class PresentationToPdfConverter
    {
        public static PdfDocument Convert(Presentation.IPresentation presentation)
        {
            return new PdfDocument(((Presentation.Presentation)presentation).Slides);
        }
    }
}
