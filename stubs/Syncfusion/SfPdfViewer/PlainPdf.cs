// Stand-in for the vendor's PDF engine: writes plain, uncompressed PDFs of text lines (Helvetica, WinAnsi: Latin-1).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Syncfusion.Pdf
{
    internal static class PlainPdf
    {
        const int LinesPerPage = 40;
        static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        // Each section (document, sheet, slide) starts a page and runs onto more every 40 lines.
        public static List<List<string>> Paginate(IEnumerable<List<string>> sections)
        {
            var pages = new List<List<string>>();
            foreach (var lines in sections)
            {
                for (var i = 0; i == 0 || i < lines.Count; i += LinesPerPage)
                {
                    pages.Add(lines.Skip(i).Take(LinesPerPage).ToList());
                }
            }
            return pages;
        }

        public static void Write(List<List<string>> pages, Stream output)
        {
            // Objects: 1 catalog, 2 page tree, 3 font, then a page and its content stream per page.
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            for (var i = 0; i < pages.Count; i++)
            {
                var content = "BT /F1 11 Tf 14 TL 50 800 Td\n" + string.Concat(pages[i].Select(l => "(" + Escape(l) + ") Tj T*\n")) + "ET";
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + Latin1.GetByteCount(content) + " >>\nstream\n" + content + "\nendstream");
            }
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            // Latin-1 keeps one byte per char, so the offsets above are byte offsets.
            var bytes = Latin1.GetBytes(pdf.ToString());
            output.Write(bytes, 0, bytes.Length);
        }

        static string Escape(string line)
        {
            // WinAnsi covers Latin-1 only; other characters become '?'.
            var chars = line.Select(c => c > 255 ? '?' : c);
            return string.Concat(chars).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\r", "").Replace("\t", "    ");
        }
    }
}
