/*
 * Lets a viewer report a file to open after it closes.
 */
using FileExplorer.Services;

namespace FileExplorer.Pages.Viewers
{
    public interface IMayNavigateAfterClose
    {
        PlatformFile ShouldNavigateTo { get; }
    }
}
