// Stands in for Xamarin.Essentials' Permissions: the host grants every permission, so no rationale is shown.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4
    }

    public static partial class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().RequestAsync();

        public static bool ShouldShowRationale<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().ShouldShowRationale();

        public abstract partial class BasePermission
        {
            /// <summary>
            /// Every permission reports Granted in this stub, without checking declarations or
            /// asking anyone, where Essentials asks the platform and may return Denied or other
            /// statuses.
            /// </summary>
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

            public virtual Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);

            public virtual bool ShouldShowRationale() => false;
        }

        public partial class CalendarRead : BasePermission { }

        public partial class Camera : BasePermission { }

        public partial class ContactsRead : BasePermission { }

        public partial class LocationWhenInUse : BasePermission { }

        public partial class LocationAlways : BasePermission { }

        public partial class Media : BasePermission { }

        public partial class Microphone : BasePermission { }

        public partial class Phone : BasePermission { }

        public partial class Photos : BasePermission { }

        public partial class Reminders : BasePermission { }

        public partial class Sensors : BasePermission { }

        public partial class Sms : BasePermission { }

        public partial class Speech : BasePermission { }

        public partial class StorageRead : BasePermission { }

        public partial class StorageWrite : BasePermission { }
    }
}
