/*
 * Shows one file as an image. LoadAsync starts InternalLoad on the main thread and returns without
 * waiting for it. InternalLoad puts the file into the image control's source and uses the file
 * name as the page title. A localized toast appears if that fails.
 */
using System;
using FileExplorer.Views;
using FileExplorer.Services;
using System.Threading.Tasks;
using XFCom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace FileExplorer.Pages.Viewers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageViewer : ContentPage, ILoadable
    {
        public PlatformFile OpeningFile { get; set; }

        public ImageViewer()
        {
            InitializeComponent();
        }

        public async Task LoadAsync()
        {
            MainThread.InvokeOnMainThreadAsync(InternalLoad);
            await Task.CompletedTask;
        }
        private void InternalLoad()
        {
            var file = OpeningFile;
            // With no file set nothing is shown, and IsBusy keeps its current value.
            if (file == null)
                return;
            try
            {
                img.Source = file;
                Title = file.Name;
                // IsBusy is cleared only when the source and title were set without an exception.
                IsBusy = false;
            }
            catch (Exception)
            {
                XFCommonUtils.Ui.ShowToast("imgError".Loc());
            }
        }
    }
}
