/*
 * Formats a numeric timestamp, such as LastModified, as relative text.
 */
namespace FileExplorer.Services
{
    public interface IUtilsService
    {
        string GetRelativeTime(long time);
    }
}
