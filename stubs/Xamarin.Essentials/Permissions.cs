// Stand-in for Xamarin.Essentials.Permissions: storage permissions follow the stand-in device's
// StorageGranted; other permissions are granted.
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted,
    }

    public static class Permissions
    {
        public static Task<PermissionStatus> RequestAsync<TPermission>()
            where TPermission : BasePermission, new()
        {
            return new TPermission().RequestAsync();
        }

        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();

            public abstract Task<PermissionStatus> RequestAsync();
        }

        public class BasePlatformPermission : BasePermission
        {
            public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions => new (string, bool)[0];

            public override Task<PermissionStatus> CheckStatusAsync()
            {
                var storage = RequiredPermissions.Any(p => p.androidPermission.Contains("STORAGE"));
                return Task.FromResult(storage && !StandInDevice.StorageGranted ? PermissionStatus.Denied : PermissionStatus.Granted);
            }

            /// <summary>
            /// No prompt is shown: the result is whatever CheckStatusAsync gives, unlike the real
            /// request, which shows the system dialog and can turn a denied permission into a
            /// granted one.
            /// </summary>
            public override async Task<PermissionStatus> RequestAsync()
            {
                var status = await CheckStatusAsync();
                var names = string.Join(", ", RequiredPermissions.Select(p => p.androidPermission));
                StandInDevice.Report("permission", $"{names}: {status}");
                return status;
            }
        }

        public class StorageWrite : BasePlatformPermission
        {
            public override (string androidPermission, bool isRuntime)[] RequiredPermissions => new[]
            {
                ("android.permission.WRITE_EXTERNAL_STORAGE", true),
                ("android.permission.READ_EXTERNAL_STORAGE", true),
            };
        }

        public class StorageRead : BasePlatformPermission
        {
            public override (string androidPermission, bool isRuntime)[] RequiredPermissions => new[]
            {
                ("android.permission.READ_EXTERNAL_STORAGE", true),
            };
        }
    }
}
