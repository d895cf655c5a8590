/*
 * Adapts Xamarin.Essentials permission checks, permission requests and rationale queries to the
 * application's own permission contract. Each of the three query methods maps the contract enum to
 * a library permission type in its own switch and runs the library call on the main thread through
 * BeginInvokeOnMainThread. The result comes back through a TaskCompletionSource, so the returned
 * task completes only after the main-thread work and any library task it started have finished.
 * Library statuses are narrowed to the contract's values by Convert. OpenAppSettings schedules the
 * settings screen the same way but does not wait for it.
 */
using ApplicationService.Contract.Permission;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using PermissionStatus = ApplicationService.Contract.Permission.PermissionStatus;

namespace ApplicationService.Permission
{
    /// <summary>
    /// Holds no state; each call creates its own TaskCompletionSource and main-thread action.
    /// </summary>
    public class XamarinEssentialsDevicePermissionServiceAdapter : IDevicePermissionService
    {
        public Task<PermissionStatus> CheckPermissionStatusAsync(Contract.Permission.Permission permission)
        {
            // The standard interfaces needs to be called from the main thread
            TaskCompletionSource<PermissionStatus> tcs = new TaskCompletionSource<PermissionStatus>();
            // The action is queued for the main thread, so the task returned below can still be
            // pending when this method returns.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    Task<Xamarin.Essentials.PermissionStatus> task;
                    // Each contract value maps to one library permission type. The read-only
                    // variants stand for Calendar, Contacts and Storage, and MediaLibrary maps to
                    // Media.
                    switch (permission)
                    {
                        case Contract.Permission.Permission.Calendar:
                            task = Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.CalendarRead>();
                            break;
                        case Contract.Permission.Permission.Camera:
                            task = Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.Camera>();
                            break;
                        case Contract.Permission.Permission.Contacts:
                            task = Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.ContactsRead>();
                            break;
                        case Contract.Permission.Permission.Location:
                            // Location and LocationWhenInUse both check the same when-in-use
                            // permission, so they always report the same status; only
                            // LocationAlways checks the LocationAlways type.
                            task = Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                            break;
                        case Contract.Permission.Permission.Microphone:
                            task = Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.Microphone>();
                            break;
                        case Contract.Permission.Permission.Phone:
                            task = Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.Phone>();
                            break;
                        case Contract.Permission.Permission.Photos:
                            task = Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.Photos>();
                            break;
                        case Contract.Permission.Permission.Reminders:
                            task = Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.Reminders>();
                            break;
                        case Contract.Permission.Permission.Sensors:
                            task = Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.Sensors>();
                            break;
                        case Contract.Permission.Permission.Sms:
                            task = Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.Sms>();
                            break;
                        case Contract.Permission.Permission.Storage:
                            task = Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.StorageRead>();
                            break;
                        case Contract.Permission.Permission.Speech:
                            task = Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.Speech>();
                            break;
                        case Contract.Permission.Permission.LocationAlways:
                            task = Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.LocationAlways>();
                            break;
                        case Contract.Permission.Permission.LocationWhenInUse:
                            task = Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                            break;
                        case Contract.Permission.Permission.MediaLibrary:
                            task = Xamarin.Essentials.Permissions.CheckStatusAsync<Permissions.Media>();
                            break;
                        default:
                            // Throwing inside the try lets the catch below turn an unsupported
                            // value into a faulted task, not an exception from the call itself.
                            throw new ArgumentException("Permission not supported", nameof(permission));
                    }
                    // This continuation is not awaited. It completes tcs later, after the
                    // main-thread action has already returned.
                    task.ContinueWith(t =>
                    {
                        if (t.Exception != null)
                        {
                            // The AggregateException is passed on as it is, so awaiting the
                            // returned task throws that AggregateException, not the library's
                            // inner exception.
                            tcs.TrySetException(t.Exception);
                            return;
                        }
                        // Reached only when the library task did not fault; Convert narrows its
                        // status before the contract task completes.
                        tcs.TrySetResult(Convert(t.Result));
                    });
                }
                catch (Exception e)
                {
                    // Catches exceptions raised synchronously inside the main-thread action, such
                    // as the unsupported-permission ArgumentException; failures of the library
                    // task arrive through the continuation instead.
                    tcs.TrySetException(e);
                }
            });
            return tcs.Task;
        }

        /// <summary>
        /// Returns true at once, without waiting for the main-thread call to run and without
        /// knowing whether it succeeded.
        /// </summary>
        public bool OpenAppSettings()
        {
            // The standard interfaces needs to be called from the main thread
            MainThread.BeginInvokeOnMainThread(() => { AppInfo.ShowSettingsUI(); });
            // Opening the settings page on iOS always returns true
            return true;
        }

        /// <summary>
        /// Uses the same mapping and threading as CheckPermissionStatusAsync, but calls the
        /// library's request method, which can prompt the user; the task completes when the
        /// library's request task does.
        /// </summary>
        public Task<PermissionStatus> RequestPermissionAsync(Contract.Permission.Permission permission)
        {
            // The standard interfaces needs to be called from the main thread
            TaskCompletionSource<PermissionStatus> tcs = new TaskCompletionSource<PermissionStatus>();
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    Task<Xamarin.Essentials.PermissionStatus> task;
                    // Repeats the check switch case for case; a mapping changed in only one of the
                    // three switches makes check, request and rationale disagree for that
                    // permission.
                    switch (permission)
                    {
                        case Contract.Permission.Permission.Calendar:
                            task = Xamarin.Essentials.Permissions.RequestAsync<Permissions.CalendarRead>();
                            break;
                        case Contract.Permission.Permission.Camera:
                            task = Xamarin.Essentials.Permissions.RequestAsync<Permissions.Camera>();
                            break;
                        case Contract.Permission.Permission.Contacts:
                            task = Xamarin.Essentials.Permissions.RequestAsync<Permissions.ContactsRead>();
                            break;
                        case Contract.Permission.Permission.Location:
                            // As in the check switch, Location and LocationWhenInUse both request
                            // the when-in-use permission.
                            task = Xamarin.Essentials.Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                            break;
                        case Contract.Permission.Permission.Microphone:
                            task = Xamarin.Essentials.Permissions.RequestAsync<Permissions.Microphone>();
                            break;
                        case Contract.Permission.Permission.Phone:
                            task = Xamarin.Essentials.Permissions.RequestAsync<Permissions.Phone>();
                            break;
                        case Contract.Permission.Permission.Photos:
                            task = Xamarin.Essentials.Permissions.RequestAsync<Permissions.Photos>();
                            break;
                        case Contract.Permission.Permission.Reminders:
                            task = Xamarin.Essentials.Permissions.RequestAsync<Permissions.Reminders>();
                            break;
                        case Contract.Permission.Permission.Sensors:
                            task = Xamarin.Essentials.Permissions.RequestAsync<Permissions.Sensors>();
                            break;
                        case Contract.Permission.Permission.Sms:
                            task = Xamarin.Essentials.Permissions.RequestAsync<Permissions.Sms>();
                            break;
                        case Contract.Permission.Permission.Storage:
                            task = Xamarin.Essentials.Permissions.RequestAsync<Permissions.StorageRead>();
                            break;
                        case Contract.Permission.Permission.Speech:
                            task = Xamarin.Essentials.Permissions.RequestAsync<Permissions.Speech>();
                            break;
                        case Contract.Permission.Permission.LocationAlways:
                            task = Xamarin.Essentials.Permissions.RequestAsync<Permissions.LocationAlways>();
                            break;
                        case Contract.Permission.Permission.LocationWhenInUse:
                            task = Xamarin.Essentials.Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                            break;
                        case Contract.Permission.Permission.MediaLibrary:
                            task = Xamarin.Essentials.Permissions.RequestAsync<Permissions.Media>();
                            break;
                        default:
                            // Caught below, like in the check method, so the returned task faults
                            // instead of the call throwing.
                            throw new ArgumentException("Permission not supported", nameof(permission));
                    }
                    // Relays the request outcome once the user has answered or the library has
                    // finished, which may be well after this action returns.
                    task.ContinueWith(t =>
                    {
                        if (t.Exception != null)
                        {
                            tcs.TrySetException(t.Exception);
                            return;
                        }
                        tcs.TrySetResult(Convert(t.Result));
                    });
                }
                catch (Exception e)
                {
                    tcs.TrySetException(e);
                }
            });
            return tcs.Task;
        }

        /// <summary>
        /// The library's rationale query is synchronous, so the answer is set directly inside the
        /// main-thread action, with no continuation.
        /// </summary>
        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Contract.Permission.Permission permission)
        {
            // The standard interfaces needs to be called from the main thread
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    bool hasRationale;
                    // Same contract-to-library mapping as the check and request switches, applied
                    // to the rationale query.
                    switch (permission)
                    {
                        case Contract.Permission.Permission.Calendar:
                            hasRationale = Xamarin.Essentials.Permissions.ShouldShowRationale<Permissions.CalendarRead>();
                            break;
                        case Contract.Permission.Permission.Camera:
                            hasRationale = Xamarin.Essentials.Permissions.ShouldShowRationale<Permissions.Camera>();
                            break;
                        case Contract.Permission.Permission.Contacts:
                            hasRationale = Xamarin.Essentials.Permissions.ShouldShowRationale<Permissions.ContactsRead>();
                            break;
                        case Contract.Permission.Permission.Location:
                            // Location and LocationWhenInUse both ask about the same when-in-use
                            // permission, so they give the same answer.
                            hasRationale = Xamarin.Essentials.Permissions.ShouldShowRationale<Permissions.LocationWhenInUse>();
                            break;
                        case Contract.Permission.Permission.Microphone:
                            hasRationale = Xamarin.Essentials.Permissions.ShouldShowRationale<Permissions.Microphone>();
                            break;
                        case Contract.Permission.Permission.Phone:
                            hasRationale = Xamarin.Essentials.Permissions.ShouldShowRationale<Permissions.Phone>();
                            break;
                        case Contract.Permission.Permission.Photos:
                            hasRationale = Xamarin.Essentials.Permissions.ShouldShowRationale<Permissions.Photos>();
                            break;
                        case Contract.Permission.Permission.Reminders:
                            hasRationale = Xamarin.Essentials.Permissions.ShouldShowRationale<Permissions.Reminders>();
                            break;
                        case Contract.Permission.Permission.Sensors:
                            hasRationale = Xamarin.Essentials.Permissions.ShouldShowRationale<Permissions.Sensors>();
                            break;
                        case Contract.Permission.Permission.Sms:
                            hasRationale = Xamarin.Essentials.Permissions.ShouldShowRationale<Permissions.Sms>();
                            break;
                        case Contract.Permission.Permission.Storage:
                            hasRationale = Xamarin.Essentials.Permissions.ShouldShowRationale<Permissions.StorageRead>();
                            break;
                        case Contract.Permission.Permission.Speech:
                            hasRationale = Xamarin.Essentials.Permissions.ShouldShowRationale<Permissions.Speech>();
                            break;
                        case Contract.Permission.Permission.LocationAlways:
                            hasRationale = Xamarin.Essentials.Permissions.ShouldShowRationale<Permissions.LocationAlways>();
                            break;
                        case Contract.Permission.Permission.LocationWhenInUse:
                            hasRationale = Xamarin.Essentials.Permissions.ShouldShowRationale<Permissions.LocationWhenInUse>();
                            break;
                        case Contract.Permission.Permission.MediaLibrary:
                            hasRationale = Xamarin.Essentials.Permissions.ShouldShowRationale<Permissions.Media>();
                            break;
                        default:
                            // Reported through the catch below as a faulted task, the same as in
                            // the other two methods.
                            throw new ArgumentException("Permission not supported", nameof(permission));
                    }
                    // Completing here, on the main thread, is the only point at which the returned
                    // task can succeed.
                    tcs.TrySetResult(hasRationale);
                }
                catch (Exception e)
                {
                    tcs.TrySetException(e);
                }
            });
            return tcs.Task;
        }

        /// <summary>
        /// Only Denied, Disabled and Granted have contract counterparts. Every other library status
        /// becomes Unknown, so callers cannot tell those other states apart.
        /// </summary>
        private static PermissionStatus Convert(Xamarin.Essentials.PermissionStatus status)
        {
            return status switch
            {
                Xamarin.Essentials.PermissionStatus.Denied => PermissionStatus.Denied,
                Xamarin.Essentials.PermissionStatus.Disabled => PermissionStatus.Disabled,
                Xamarin.Essentials.PermissionStatus.Granted => PermissionStatus.Granted,
                _ => PermissionStatus.Unknown
            };
        }
    }
}
