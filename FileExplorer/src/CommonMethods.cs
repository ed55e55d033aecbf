using System.Threading.Tasks;
using FileExplorer.Pages.Viewers;
using FileExplorer.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FileExplorer
{
    public static class CommonMethods
    {
        // Returns the loaded viewer for the file, or null when the file went to another app.
        public static async Task<ContentPage> CommonAttemptOpeningFileAsync(Page page, PlatformFile file, bool push = true)
        {
            var mime = file.Mime;
            // Office documents are matched by subgroup before the group switch, so they open in
            // PdfViewer with a conversion flag instead of a generic viewer.
            ContentPage viewer = mime.SubGroup switch
            {
                MimeSubGroup.PdfDoc => new PdfViewer { OpeningFile = file },
                MimeSubGroup.WordDoc => new PdfViewer { OpeningFile = file, ShouldConvertFromDocx = true },
                MimeSubGroup.ExcelSheet => new PdfViewer { OpeningFile = file, ShouldConvertFromXlsx = true },
                MimeSubGroup.PowerPointDoc => new PdfViewer { OpeningFile = file, ShouldConvertFromPptx = true },
                _ => mime.Group switch
                {
                    MimeGroup.Image => new ImageViewer { OpeningFile = file },
                    MimeGroup.Video or MimeGroup.Audio => new VideoViewer { OpeningFile = file },
                    MimeGroup.Text => new TextViewer { OpeningFile = file },
                    MimeGroup.Code => new TextViewer { OpeningFile = file, IsCode = true },
                    MimeGroup.Archive => new ArchiveViewer { OpeningFile = file },
                    _ => null,
                },
            };
            if (viewer == null)
            {
                // Files with no built-in viewer are handed to another app through Launcher.
                await Launcher.OpenAsync(new OpenFileRequest { File = new ReadOnlyFile(file.Path) });
                return null;
            }
            // Every viewer listed above must implement ILoadable, or the cast throws. Loading
            // finishes before the page is shown.
            await ((ILoadable)viewer).LoadAsync();
            // With push false the caller pushes the page itself later, as MainPageDetail does
            // after the splash closes.
            if (push)
            {
                await page.Navigation.PushModalAsync(viewer);
            }
            return viewer;
        }
    }
}
