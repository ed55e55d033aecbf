/*
 * App-open ad contract: settable unit ID and integer orientation, status flags, async init and
 * show.
 */
using System.Threading.Tasks;

namespace XFCom.Services
{
    public interface IAppOpenAdService
    {
        string UnitId { get; set; }
        int Orientation { get; set; }
        bool IsAdShowing { get; }
        bool IsAvailable { get; }
        Task InitAsync();
        Task ShowAsync();
    }
}
