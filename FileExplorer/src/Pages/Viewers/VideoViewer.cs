using System.Threading.Tasks;
using FileExplorer.Services;
using FileExplorer.Views;
using Xamarin.Forms;

namespace FileExplorer.Pages.Viewers
{
    // Plays video and audio files; the platform renderer of XfVideoView does the playing.
    public class VideoViewer : ContentPage, ILoadable
    {
        readonly XfVideoView video = new XfVideoView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };

        public PlatformFile OpeningFile { get; set; }

        public VideoViewer()
        {
            Content = video;
        }

        public Task LoadAsync()
        {
            video.Source = OpeningFile;
            Title = OpeningFile?.Name;
            return Task.CompletedTask;
        }
    }
}
