// Stand-in for the vendor's Excel library (XlsIO) and its PDF renderer: the cell text of each worksheet.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Syncfusion.Pdf;

namespace Syncfusion.XlsIO
{
    public interface IWorkbook
    {
    }

    internal class Workbook : IWorkbook
    {
        // One list of lines per sheet; a line holds a row's cells joined by " | ".
        internal List<List<string>> Sheets { get; } = new List<List<string>>();

        internal Workbook(Stream stream)
        {
            using (var zip = OfficePackage.Open(stream, "xl/workbook.xml"))
            {
                var shared = zip.GetEntry("xl/sharedStrings.xml") == null ? new List<string>()
                    : OfficePackage.Paragraphs(OfficePackage.Load(zip, "xl/sharedStrings.xml"), "si", "t");
                foreach (var part in OfficePackage.NumberedParts(zip, "xl/worksheets/", "sheet"))
                {
                    var rows = OfficePackage.Load(zip, part).Descendants().Where(e => e.Name.LocalName == "row");
                    // Cells missing from the sheet XML are skipped, so a row's values shift left
                    // and columns do not line up as in a grid.
                    Sheets.Add(rows.Select(r => string.Join(" | ", r.Elements().Where(c => c.Name.LocalName == "c").Select(c => CellText(c, shared)))).ToList());
                }
            }
        }

        static string CellText(XElement cell, List<string> shared)
        {
            var type = (string)cell.Attribute("t");
            if (type == "inlineStr")
            {
                return string.Concat(cell.Descendants().Where(e => e.Name.LocalName == "t").Select(e => e.Value));
            }
            // The stored value is returned with no number format applied, so a date appears as its
            // serial number.
            var value = cell.Elements().FirstOrDefault(e => e.Name.LocalName == "v")?.Value ?? "";
            return type == "s" ? shared[int.Parse(value)] : value;
        }
    }

    public class WorkbookCollection
    {
        public IWorkbook Open(Stream stream)
        {
            return new Workbook(stream);
        }
    }

    public class ExcelApplication
    {
        public WorkbookCollection Workbooks { get; } = new WorkbookCollection();
    }

    public class ExcelEngine : IDisposable
    {
        public ExcelApplication Excel { get; } = new ExcelApplication();

        public void Dispose()
        {
        }
    }
}

namespace Syncfusion.XlsIORenderer
{
    public class XlsIORenderer
    {
        public PdfDocument ConvertToPDF(XlsIO.IWorkbook workbook)
        {
            return new PdfDocument(((XlsIO.Workbook)workbook).Sheets);
        }
    }
}
