/*
 * Tests of the file type rules, which need no running app: extension lookup in MimeMapping,
 * FileSearcher.CountFiles over a temporary folder tree, the order of the category lists, and a
 * category's display text. The count test builds its folder tree and always deletes it in finally,
 * even when an assert fails.
 */
using System;
using System.IO;
using System.Linq;
using FileExplorer.Models;
using FileExplorer.Services;
using Xunit;

namespace FileExplorer.Tests
{
    public class FileExplorerRulesTests
    {
        [Fact]
        public void MimeMapping_LooksUpByExtensionIgnoringCase()
        {
            // Lookup ignores case: ".PDF" and ".Docx" resolve like their lower-case forms.
            Assert.Equal(MimeSubGroup.PdfDoc, MimeMapping.TryGetMime(".PDF").SubGroup);
            Assert.Equal(MimeGroup.Document, MimeMapping.TryGetMime(".Docx").Group);
            Assert.Equal(MimeSubGroup.WordDoc, MimeMapping.TryGetMime(".docx").SubGroup);
            Assert.Equal(MimeGroup.Spreadsheet, MimeMapping.TryGetMime(".xlsx").Group);
            Assert.Equal(MimeSubGroup.None, MimeMapping.TryGetMime(".jpg").SubGroup);
            // An unknown extension returns the shared DefaultMime object itself; Same checks
            // reference identity.
            Assert.Same(MimeMapping.DefaultMime, MimeMapping.TryGetMime(".xyz"));
            Assert.Equal(MimeGroup.Unknown, MimeMapping.DefaultMime.Group);
            Assert.Equal(MimeGroup.Folder, MimeMapping.FolderMime.Group);
            // An upper-case extension is found in the supported list.
            Assert.Contains(".ZIP", MimeMapping.ExtAllSupported);
        }

        [Fact]
        public void CountFiles_CountsKnownFilesByGroupSubGroupAndAll()
        {
            var root = Path.Combine(Path.GetTempPath(), "fe-count-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            Directory.CreateDirectory(Path.Combine(root, ".hidden"));
            // Five files are counted: a.pdf, b.docx, c.jpg, sub/d.PNG and sub/e.xlsx. f.xyz is
            // unknown. The file in .hidden and the file .h.txt are left out, which is why Text has
            // no entry.
            foreach (var name in new[] { "a.pdf", "b.docx", "c.jpg", "sub/d.PNG", "sub/e.xlsx", "f.xyz", ".hidden/g.jpg", ".h.txt" })
            {
                File.WriteAllText(Path.Combine(root, name), "x");
            }
            try
            {
                // The missing second root is passed to check that a folder that does not exist
                // adds nothing and throws nothing.
                var (groups, subGroups) = FileSearcher.CountFiles(new[] { root, Path.Combine(root, "missing") });

                Assert.Equal(5, groups[MimeGroup.All]);
                Assert.Equal(2, groups[MimeGroup.Document]);
                // Images are c.jpg and sub/d.PNG: subfolders are searched and the upper-case
                // extension still counts.
                Assert.Equal(2, groups[MimeGroup.Image]);
                Assert.Equal(1, groups[MimeGroup.Spreadsheet]);
                Assert.False(groups.ContainsKey(MimeGroup.Unknown));
                Assert.False(groups.ContainsKey(MimeGroup.Text));
                Assert.Equal(1, subGroups[MimeSubGroup.PdfDoc]);
                Assert.Equal(1, subGroups[MimeSubGroup.WordDoc]);
                Assert.Equal(1, subGroups[MimeSubGroup.ExcelSheet]);
                Assert.False(subGroups.ContainsKey(MimeSubGroup.None));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void CategoryLists_AllThenSubGroupsThenGroups()
        {
            // The order is All, then the sub groups, then the groups.
            var expected = new[] { "All", "WordDoc", "PdfDoc", "PowerPointDoc", "ExcelSheet", "Document", "Image", "Archive", "Spreadsheet", "Text", "Code", "Video", "Audio" };
            Assert.Equal(expected, CategoryVModel.Get().Select(q => q.Name));
            // The switch list is the same list without All.
            Assert.Equal(expected.Skip(1), SwitchCategoryVModel.Get().Select(q => q.Name));
        }

        [Fact]
        public void CategoryDisplay_ShowsCountOrDots()
        {
            var category = new CategoryVModel(MimeGroup.Image, null);
            // Until Count is set, the display ends in "(...)"; after it is set, the count shows in
            // brackets.
            Assert.Equal("Cat_Image".Loc() + " (...)", category.Display);
            category.Count = 3;
            Assert.Equal("Cat_Image".Loc() + " (3)", category.Display);
        }
    }
}
