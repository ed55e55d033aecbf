/*
 * Lets a viewer page expose an asynchronous loading step to await.
 */
using FileExplorer.Services;
using System.Threading.Tasks;

namespace FileExplorer.Pages.Viewers
{
    public interface ILoadable
    {
        Task LoadAsync();
    }
}
