/*
 * Ad service contract: settable unit ID, read-only status flags, and asynchronous init and show.
 */
using System.Threading.Tasks;

namespace XFCom.Adm.Services
{
    public interface IIntersititialAdService
    {
        string UnitId { get; set; }
        bool IsAdShowing { get; }
        bool IsAvailable { get; }
        Task InitAsync();
        Task ShowAsync();
    }
}
