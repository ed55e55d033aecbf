// Stand-in for the vendor's Office readers: the text of the XML parts of a .docx/.xlsx/.pptx zip package.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Syncfusion.Pdf
{
    internal static class OfficePackage
    {
        // Opens the package; a stream that is not a zip, or lacks the main part, throws.
        public static ZipArchive Open(Stream stream, string mainPart)
        {
            var zip = new ZipArchive(stream, ZipArchiveMode.Read, true);
            if (zip.GetEntry(mainPart) == null)
            {
                zip.Dispose();
                throw new InvalidDataException("Missing package part " + mainPart + ".");
            }
            return zip;
        }

        public static XDocument Load(ZipArchive zip, string part)
        {
            using (var s = zip.GetEntry(part).Open())
            {
                return XDocument.Load(s);
            }
        }

        // Numbered parts in a folder (sheet1.xml, sheet2.xml, ...) in number order.
        public static List<string> NumberedParts(ZipArchive zip, string folder, string prefix)
        {
            var pattern = new Regex("^" + Regex.Escape(folder + prefix) + @"(\d+)\.xml$");
            return zip.Entries.Select(e => pattern.Match(e.FullName)).Where(m => m.Success)
                .OrderBy(m => int.Parse(m.Groups[1].Value)).Select(m => m.Value).ToList();
        }

        // One line per paragraph element, joining the text elements inside it.
        public static List<string> Paragraphs(XDocument doc, string paragraph, string text)
        {
            return doc.Descendants().Where(e => e.Name.LocalName == paragraph)
                .Select(p => string.Concat(p.Descendants().Where(e => e.Name.LocalName == text).Select(e => e.Value))).ToList();
        }
    }
}
