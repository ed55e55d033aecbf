/*
 * Checks each file viewer by building sample files in the app's storage, opening them through the
 * screens and asserting on the rendered text, the events log or the open editor's font. One helper
 * writes plain files from name and text pairs, and the other assembles a small PDF whose pages
 * have compressed content. The archive test also checks what extraction writes to disk, and the
 * last test starts the app with a file handed to it from outside.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Syncfusion.XForms.RichTextEditor;
using Xamarin.Forms;
using Xunit;

namespace FileExplorer.Tests
{
    public class ViewerTests
    {
        // Pages with Flate-compressed content streams, as other programs write PDFs.
        static void WriteFlatePdf(string path, params string[] pages)
        {
            var pdf = new MemoryStream();
            void Put(string text) => pdf.Write(Encoding.Latin1.GetBytes(text));
            var kids = string.Join(" ", pages.Select((p, i) => $"{4 + 2 * i} 0 R"));
            Put($"%PDF-1.4\n1 0 obj << /Type /Catalog /Pages 2 0 R >> endobj\n2 0 obj << /Type /Pages /Kids [{kids}] /Count {pages.Length} >> endobj\n"
                + "3 0 obj << /Type /Font /Subtype /Type1 /BaseFont /Helvetica >> endobj\n");
            for (var i = 0; i < pages.Length; i++)
            {
                var packed = new MemoryStream();
                // The zlib stream is disposed before ToArray so its last block and checksum are
                // flushed into packed; /Length is then the compressed byte count.
                using (var zlib = new ZLibStream(packed, CompressionLevel.Optimal))
                {
                    zlib.Write(Encoding.Latin1.GetBytes(pages[i]));
                }
                var bytes = packed.ToArray();
                Put($"{4 + 2 * i} 0 obj << /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {5 + 2 * i} 0 R >> endobj\n"
                    + $"{5 + 2 * i} 0 obj << /Length {bytes.Length} /Filter /FlateDecode >>\nstream\n");
                // The compressed bytes are written raw rather than through Latin1 text.
                pdf.Write(bytes);
                Put("\nendstream\nendobj\n");
            }
            Put($"trailer << /Size {4 + 2 * pages.Length} /Root 1 0 R >>\n%%EOF\n");
            File.WriteAllBytes(path, pdf.ToArray());
        }

        /// <summary>
        /// Takes alternating file names and contents, so it expects an even number of arguments.
        /// </summary>
        static void Write(string folder, params string[] nameAndText)
        {
            for (var i = 0; i < nameAndText.Length; i += 2)
            {
                File.WriteAllText(Path.Combine(folder, nameAndText[i]), nameAndText[i + 1]);
            }
        }

        [Fact]
        public void Image_ShowsThePictureFile()
        {
            var app = Steps.Drive(s => Write(s, "p.png", "png"), "p.png");
            Assert.Contains("image file://" + Path.Combine(app.Storage, "p.png"), Steps.Tap(app, "p.png", "== p.png"));
        }

        [Fact]
        public void Media_PlaysVideoAndAudio()
        {
            var app = Steps.Drive(s => Write(s, "v.mp4", "v", "s.mp3", "s"), "v.mp4");
            Assert.Contains("video file://" + Path.Combine(app.Storage, "v.mp4") + " playing", Steps.Tap(app, "v.mp4", "playing"));
            Steps.Back(app, "s.mp3");
            // The audio file is expected to go through the same video player and play.
            Assert.Contains("video file://" + Path.Combine(app.Storage, "s.mp3") + " playing", Steps.Tap(app, "s.mp3", "playing"));
        }

        [Fact]
        public void Text_CountsCharactersAndShowsCodeInMonospace()
        {
            var app = Steps.Drive(s => Write(s, "b.txt", "hello", "c.cs", "int x;"), "c.cs");
            // The count is the text's length: hello gives 5, and int x; gives 6 with its space and
            // semicolon.
            Assert.Contains("hello\nCharacters: 5", Steps.Tap(app, "b.txt", "Characters"));
            Assert.NotEqual("monospace", EditorFont());
            Steps.Back(app, "c.cs");
            Assert.Contains("int x;\nCharacters: 6", Steps.Tap(app, "c.cs", "Characters"));
            // Only the source code file switches the editor to a monospace font.
            Assert.Equal("monospace", EditorFont());
        }

        /// <summary>
        /// Reads the default font of the rich text editor named txtContent on the topmost modal
        /// page, which is the viewer just opened.
        /// </summary>
        static string EditorFont() => Application.Current.MainPage.Navigation.ModalStack.Last().FindByName<SfRichTextEditor>("txtContent").DefaultFont;

        [Fact]
        public void Pdf_ShowsPdfAndConvertedWordButToastsForANonDocument()
        {
            var app = Steps.Drive(s =>
            {
                WriteFlatePdf(Path.Combine(s, "a.pdf"), "BT /F1 12 Tf 50 800 Td (Invoice number 42) Tj 0 -20 Td (Total due) Tj ET", "BT /F1 12 Tf 50 800 Td (Page two) Tj ET");
                Write(s, "bad.docx", "not a zip");
                Steps.Zip(Path.Combine(s, "w.docx"), "word/document.xml", "<w:document xmlns:w=\"w\"><w:p><w:t>Hello Word</w:t></w:p></w:document>");
            }, "w.docx");
            // The PDF view is expected to show the page count, then each text run in page order,
            // with the two runs of page one on separate lines.
            Assert.Contains("2 pages\nInvoice number 42\nTotal due\nPage two", Steps.Tap(app, "a.pdf", "Page two"));
            Steps.Back(app, "w.docx");
            Assert.Contains("1 page\nHello Word", Steps.Tap(app, "w.docx", "Hello Word"));
            Steps.Back(app, "bad.docx");
            // A docx that is not a zip archive is expected to raise a toast instead of opening a
            // view.
            Steps.Tap(app, "bad.docx", "[toast]");
            Assert.Contains("[toast] The Word document cannot be converted", app.Events);
        }

        [Fact]
        public void Archive_ListsSizesExtractsBesideUnderAFreeNameAndOpensIt()
        {
            var app = Steps.Drive(s =>
            {
                Directory.CreateDirectory(Path.Combine(s, "arc"));
                // Entries are top.txt at 5 bytes, folder d, d/in.txt at 10, d/e/deep.txt at 3, and
                // ../evil.txt at 3 bytes, whose path leads out of the target folder.
                Steps.Zip(Path.Combine(s, "arc.zip"), "top.txt", "12345", "d/", "", "d/in.txt", "1234567890", "d/e/deep.txt", "abc", "../evil.txt", "bad");
            }, "arc.zip");

            var top = Steps.Tap(app, "arc.zip", "Total size");
            // Folder d sums its nested files, 10 + 3 = 13 B, and the total of 21 B is 5 + 10 + 3
            // plus the 3 bytes of ../evil.txt.
            Assert.Contains("| d | 13 B / Folder", top);
            Assert.Contains("| top.txt | 5 B", top);
            Assert.DoesNotContain("in.txt", top);
            Assert.Contains("Total size: 21 B", top);
            // The toggle switches to a flat list where files in subfolders show their full paths.
            var flat = Steps.ToggleRow(app, "Show files of all folders");
            Assert.Contains("| d/in.txt | 10 B", flat);
            Assert.Contains("| d/e/deep.txt | 3 B", flat);

            // The extraction alert is answered "View", which lists the new folder; "arc" is taken.
            Assert.Contains("== arc-1 ==", Steps.Tap(app, "(Extract)", "top.txt"));
            Assert.Contains("[alert] Extracted: arc-1", app.Events);
            Assert.Equal("abc", File.ReadAllText(Path.Combine(app.Storage, "arc-1", "d", "e", "deep.txt")));
            // The entry whose path leads out of the folder must not be written into storage.
            Assert.False(File.Exists(Path.Combine(app.Storage, "evil.txt")));
        }

        [Fact]
        public void HandedOverFile_ShownOnceTheSplashCloses()
        {
            var file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "note.txt");
            File.WriteAllText(file, "handed");
            // No setup is passed; the file lives in a separate temporary folder, and the run waits
            // until its text view appears.
            var app = Steps.Start(null, file, "Characters");
            Assert.Contains("== note.txt ==\nhanded", app.Shown);
            // Going back from the handed-over file is expected to lead to the categories screen.
            Assert.Contains("Categories", app.Back());
        }
    }
}
