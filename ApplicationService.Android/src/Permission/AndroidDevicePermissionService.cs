/*
 * Maps platform-neutral permission values to Android manifest permission names, checks whether
 * they are granted and requests them through the current activity. GetManifestNames keeps only the
 * names the app's package declares, using HasPermissionInManifest, which reads the package's
 * requested-permission list once and caches it. RequestPermissionAsync starts a system request
 * with a fixed request code and waits on a completion source that OnRequestPermissionsResult
 * completes. The activity must therefore forward its permission results to
 * OnRequestPermissionsResult, or the awaiting task never finishes. Only one request is tracked at
 * a time, and a new request cancels a pending one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Android.Helper;
using ApplicationService.Contract.Permission;
using AndroidCore = AndroidX.Core;
using Context = Android.Content.Context;
using Intent = Android.Content.Intent;
using Uri = Android.Net.Uri;
using DevicePermission = ApplicationService.Contract.Permission.Permission;
using Common.Contract.Logger;
using Common.Extension;

namespace ApplicationService.Android.Permission;

public class AndroidDevicePermissionService : IDevicePermissionService
{
  private readonly ILogger _logger;
  private readonly IActivityManager _activityManager;

  public AndroidDevicePermissionService(
    ILogger logger,
    IActivityManager activityManager)
  {
    activityManager.AssertNotNull(nameof(activityManager));
    logger.AssertNotNull(nameof(logger));

    _logger = logger;
    _activityManager = activityManager;
  }

  /// <summary>
  /// Request code passed to RequestPermissions; OnRequestPermissionsResult ignores results that
  /// carry any other code.
  /// </summary>
  private const int _permissioncode = 25;

  /// <summary>
  /// Completion source of the pending request, created just before the system prompt and completed
  /// by OnRequestPermissionsResult; null until the first request reaches that point.
  /// </summary>
  private TaskCompletionSource<PermissionStatus>? _tcs;
  /// <summary>
  /// Permission of the latest RequestPermissionAsync call, read under _lock when results arrive to
  /// pick the matching result entry.
  /// </summary>
  private DevicePermission _requestedPermission;
  /// <summary>
  /// Cached requested-permission names from the package info; stays null until a read returns a
  /// non-null list, after which every manifest check answers from it.
  /// </summary>
  private IList<string>? _requestedPermissions;

  private readonly object _lock = new();

  /// <summary>
  /// Returns Granted only when every declared manifest name for the permission is granted, and
  /// Denied at the first one that is not. A null name list means the permission has no Android
  /// mapping and counts as Granted. An empty list, meaning nothing is declared in the manifest, or
  /// a missing activity gives Restricted. All work is synchronous and the returned task is already
  /// completed.
  /// </summary>
  public Task<PermissionStatus> CheckPermissionStatusAsync(DevicePermission permission)
  {
    var androidPermissions = GetManifestNames(permission);


    if(androidPermissions is null)
    {
      _logger.Debug("No android specific permissions needed for: " + permission.ToString());
      return Task.FromResult(PermissionStatus.Granted);
    }

    if(androidPermissions.Count == 0)
    {
      _logger.Debug("No permissions found in manifest for: " + permission.ToString());
      return Task.FromResult(PermissionStatus.Restricted);
    }

    // Context should be current activity since we need to check if we need to show a dialog for permissions.
    var context = _activityManager.CurrentActivity;
    if (context == null)
    {
      _logger.Debug("Unable to detect current Activity or App Context.");
      return Task.FromResult(PermissionStatus.Restricted);
    }

    // Chosen by the app's target SDK rather than the device version: targeting API 23 (M) or later
    // uses ContextCompat, anything lower compares the PermissionChecker result with
    // PermissionGranted.
    var minSDK23 = context.ApplicationInfo.TargetSdkVersion >= global::Android.OS.BuildVersionCodes.M;

    foreach (var p in androidPermissions)
    {
      if (minSDK23)
      {
        if (AndroidCore.Content.ContextCompat.CheckSelfPermission(context, p) != global::Android.Content.PM.Permission.Granted)
          return Task.FromResult(PermissionStatus.Denied);

        continue;
      }

      var status = AndroidCore.Content.PermissionChecker.CheckSelfPermission(context, p);
      if (status != AndroidCore.Content.PermissionChecker.PermissionGranted)
        return Task.FromResult(PermissionStatus.Denied);
    }

    return Task.FromResult(PermissionStatus.Granted);
  }

  /// <summary>
  /// Opens the system app-details settings screen for this package. Returns false when there is no
  /// current activity or when starting the activity throws, and true once StartActivity returns.
  /// </summary>
  public bool OpenAppSettings()
  {
    var context = _activityManager.CurrentActivity;
    if(context == null)
      return false;

    try
    {
      var intent = new Intent();
      intent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
      intent.AddCategory("android.intent.category.DEFAULT");
      intent.SetData(Uri.Parse("package:" + context.PackageName));
      // NewTask is required because the intent may be started from a context outside an activity
      // task; NoHistory and ExcludeFromRecents keep the settings screen out of the back stack and
      // the recents list.
      intent.AddFlags(global::Android.Content.ActivityFlags.NewTask);
      intent.AddFlags(global::Android.Content.ActivityFlags.NoHistory);
      intent.AddFlags(global::Android.Content.ActivityFlags.ExcludeFromRecents);
      context.StartActivity(intent);
      return true;
    }
    catch
    {
      return false;
    }
  }

  /// <summary>
  /// Returns true as soon as any declared manifest name for the permission reports that a rationale
  /// should be shown. Returns false when there is no activity, no Android mapping or no declared
  /// names.
  /// </summary>
  public Task<bool> ShouldShowRequestPermissionRationaleAsync(DevicePermission permission)
  {
    var context = _activityManager.CurrentActivity;
    if (context == null)
    {
      _logger.Debug("Unable to detect current Activity.");
      return Task.FromResult(false);
    }

    var permissions = GetManifestNames(permission);
    if(permissions is null)
    {
      _logger.Debug("No android specific permissions needed for: " + permission.ToString());
      return Task.FromResult(false);
    }
    if(permissions.Count == 0)
    {
      _logger.Debug("No permissions found in manifest for: " + permission.ToString() + " no need to show request rationale");
      return Task.FromResult(false);
    }

    foreach (var p in permissions)
      if (AndroidCore.App.ActivityCompat.ShouldShowRequestPermissionRationale(context, p))
        return Task.FromResult(true);

    return Task.FromResult(false);
  }

  public async Task<PermissionStatus> RequestPermissionAsync(DevicePermission permission)
  {
    // A still-pending earlier request is cancelled, so whoever awaits it gets a
    // TaskCanceledException instead of waiting forever.
    if(_tcs != null && !_tcs.Task.IsCompleted)
    {
      _tcs.TrySetCanceled();
      _tcs = null;
    }

    // Recorded before the activity check, so it is updated even when the method returns Restricted
    // early.
    lock(_lock)
      _requestedPermission = permission;

    var context = _activityManager.CurrentActivity;
    if (context == null)
    {
      _logger.Debug("Unable to detect current Activity.");
      return PermissionStatus.Restricted;
    }

    var permissions = new List<string>();
    // An already granted permission returns Granted without a prompt. Otherwise every declared
    // name is requested together; for example, Location with both coarse and fine declared asks
    // for both in one prompt.
    var currentStatus = await CheckPermissionStatusAsync(permission);
    if (currentStatus != PermissionStatus.Granted)
    {
      var manifestNames = GetManifestNames(permission);
      if(manifestNames is null || manifestNames.Count == 0)
      {
        return PermissionStatus.Restricted;
      }
      permissions.AddRange(manifestNames);
    }
    else
    {
      return PermissionStatus.Granted;
    }

    if (permissions.Count == 0)
      return PermissionStatus.Restricted;

    // Created before RequestPermissions so that a result callback arriving afterwards finds it.
    _tcs = new TaskCompletionSource<PermissionStatus>();

    AndroidCore.App.ActivityCompat.RequestPermissions(context, permissions.ToArray(), _permissioncode);

    // Finishes only when OnRequestPermissionsResult runs with the same request code, or throws if
    // a later request cancels it.
    return await _tcs.Task;
  }

  /// <summary>
  /// The first returned entry whose group matches the requested permission decides the outcome. For
  /// Location, if coarse comes back first and is granted, a denied fine entry is never looked at
  /// and the result is Granted.
  /// </summary>
  public void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults)
  {
    if(requestCode != _permissioncode)
      return;

    // With no request started yet there is nothing to complete, and the results are dropped.
    if(_tcs == null)
      return;

    for (var i = 0; i < permissions.Length; ++i)
    {
      // A cancelled source is left untouched and the remaining entries are not examined.
      if(_tcs.Task.Status == TaskStatus.Canceled)
        return;

      var aPermission = permissions[i];
      var permission = GetPermissionForManifestName(aPermission);
      if (permission == DevicePermission.Unknown)
        continue;

      lock(_lock)
      {
        // An entry matches either by group or by being one of the requested permission's declared
        // names. The second test covers values whose names map back to another group: requesting
        // Speech and receiving RecordAudio gives Microphone, which is not Speech, but
        // GetManifestNames(Speech) contains RecordAudio, so it matches.
        if(permission == _requestedPermission || GetManifestNames(_requestedPermission)?.Contains(aPermission) == true)
        {
          // TrySetResult does nothing on an already completed task, so a repeated callback cannot
          // change the first outcome.
          _tcs.TrySetResult(grantResults[i] == global::Android.Content.PM.Permission.Granted ? PermissionStatus.Granted : PermissionStatus.Denied);
          return;
        }
      }
    }

    // if we didn't find the permission included in the results return restricted
    _tcs.TrySetResult(PermissionStatus.Restricted);
  }

  /// <summary>
  /// Reverse of GetManifestNames, where several names share one group. LocationAlways,
  /// LocationWhenInUse and Speech are never returned, because their names map to Location or
  /// Microphone, and any unlisted name yields Unknown.
  /// </summary>
  private static DevicePermission GetPermissionForManifestName(string permission)
  {
    switch (permission)
    {
      case global::Android.Manifest.Permission.ReadCalendar:
      case global::Android.Manifest.Permission.WriteCalendar:
        return DevicePermission.Calendar;

      case global::Android.Manifest.Permission.Camera:
        return DevicePermission.Camera;

      case global::Android.Manifest.Permission.ReadContacts:
      case global::Android.Manifest.Permission.WriteContacts:
      case global::Android.Manifest.Permission.GetAccounts:
        return DevicePermission.Contacts;

      case global::Android.Manifest.Permission.AccessCoarseLocation:
      case global::Android.Manifest.Permission.AccessFineLocation:
        return DevicePermission.Location;

      case global::Android.Manifest.Permission.RecordAudio:
        return DevicePermission.Microphone;

      case global::Android.Manifest.Permission.ReadPhoneState:
      case global::Android.Manifest.Permission.CallPhone:
      case global::Android.Manifest.Permission.ReadCallLog:
      case global::Android.Manifest.Permission.WriteCallLog:
      case global::Android.Manifest.Permission.AddVoicemail:
      case global::Android.Manifest.Permission.UseSip:
      case global::Android.Manifest.Permission.ProcessOutgoingCalls:
        return DevicePermission.Phone;

      case global::Android.Manifest.Permission.BodySensors:
        return DevicePermission.Sensors;

      case global::Android.Manifest.Permission.PostNotifications:
        return DevicePermission.PushNotifications;

      case global::Android.Manifest.Permission.SendSms:
      case global::Android.Manifest.Permission.ReceiveSms:
      case global::Android.Manifest.Permission.ReadSms:
      case global::Android.Manifest.Permission.ReceiveWapPush:
      case global::Android.Manifest.Permission.ReceiveMms:
        return DevicePermission.Sms;

      case global::Android.Manifest.Permission.ReadExternalStorage:
      case global::Android.Manifest.Permission.WriteExternalStorage:
        return DevicePermission.Storage;

      default:
        return DevicePermission.Unknown;
    }
  }

  /// <summary>
  /// Returns the subset of the permission's Android names that the manifest declares, in a fixed
  /// order (coarse location before fine, for example). An empty list means the permission is known
  /// but none of its names are declared. Null comes only from the default branch and means the
  /// permission needs no Android names; callers treat that as Granted, or as needing no rationale.
  /// </summary>
  private List<string>? GetManifestNames(DevicePermission permission)
  {
    var results = new List<string>();

    switch (permission)
    {
      case DevicePermission.Calendar:
        if (HasPermissionInManifest(global::Android.Manifest.Permission.ReadCalendar))
          results.Add(global::Android.Manifest.Permission.ReadCalendar);
        if (HasPermissionInManifest(global::Android.Manifest.Permission.WriteCalendar))
          results.Add(global::Android.Manifest.Permission.WriteCalendar);
        break;

      case DevicePermission.Camera:
        if (HasPermissionInManifest(global::Android.Manifest.Permission.Camera))
          results.Add(global::Android.Manifest.Permission.Camera);
        break;

      case DevicePermission.Contacts:
        if (HasPermissionInManifest(global::Android.Manifest.Permission.ReadContacts))
          results.Add(global::Android.Manifest.Permission.ReadContacts);
        if (HasPermissionInManifest(global::Android.Manifest.Permission.WriteContacts))
          results.Add(global::Android.Manifest.Permission.WriteContacts);
        if (HasPermissionInManifest(global::Android.Manifest.Permission.GetAccounts))
          results.Add(global::Android.Manifest.Permission.GetAccounts);
        break;

      case DevicePermission.Location:
      case DevicePermission.LocationAlways:
      case DevicePermission.LocationWhenInUse:
        if (HasPermissionInManifest(global::Android.Manifest.Permission.AccessCoarseLocation))
          results.Add(global::Android.Manifest.Permission.AccessCoarseLocation);
        if (HasPermissionInManifest(global::Android.Manifest.Permission.AccessFineLocation))
          results.Add(global::Android.Manifest.Permission.AccessFineLocation);
        break;

      case DevicePermission.Microphone:
      case DevicePermission.Speech:
        if (HasPermissionInManifest(global::Android.Manifest.Permission.RecordAudio))
          results.Add(global::Android.Manifest.Permission.RecordAudio);
        break;

      case DevicePermission.Phone:
        if (HasPermissionInManifest(global::Android.Manifest.Permission.ReadPhoneState))
          results.Add(global::Android.Manifest.Permission.ReadPhoneState);
        if (HasPermissionInManifest(global::Android.Manifest.Permission.CallPhone))
          results.Add(global::Android.Manifest.Permission.CallPhone);
        if (HasPermissionInManifest(global::Android.Manifest.Permission.ReadCallLog))
          results.Add(global::Android.Manifest.Permission.ReadCallLog);
        if (HasPermissionInManifest(global::Android.Manifest.Permission.WriteCallLog))
          results.Add(global::Android.Manifest.Permission.WriteCallLog);
        if (HasPermissionInManifest(global::Android.Manifest.Permission.AddVoicemail))
          results.Add(global::Android.Manifest.Permission.AddVoicemail);
        if (HasPermissionInManifest(global::Android.Manifest.Permission.UseSip))
          results.Add(global::Android.Manifest.Permission.UseSip);
        if (HasPermissionInManifest(global::Android.Manifest.Permission.ProcessOutgoingCalls))
          results.Add(global::Android.Manifest.Permission.ProcessOutgoingCalls);
        break;

      case DevicePermission.Sensors:
        if (HasPermissionInManifest(global::Android.Manifest.Permission.BodySensors))
          results.Add(global::Android.Manifest.Permission.BodySensors);
        break;

      case DevicePermission.Sms:
        if (HasPermissionInManifest(global::Android.Manifest.Permission.SendSms))
          results.Add(global::Android.Manifest.Permission.SendSms);
        if (HasPermissionInManifest(global::Android.Manifest.Permission.ReceiveSms))
          results.Add(global::Android.Manifest.Permission.ReceiveSms);
        if (HasPermissionInManifest(global::Android.Manifest.Permission.ReadSms))
          results.Add(global::Android.Manifest.Permission.ReadSms);
        if (HasPermissionInManifest(global::Android.Manifest.Permission.ReceiveWapPush))
          results.Add(global::Android.Manifest.Permission.ReceiveWapPush);
        if (HasPermissionInManifest(global::Android.Manifest.Permission.ReceiveMms))
          results.Add(global::Android.Manifest.Permission.ReceiveMms);
        break;

      case DevicePermission.Storage:
        if (HasPermissionInManifest(global::Android.Manifest.Permission.ReadExternalStorage))
          results.Add(global::Android.Manifest.Permission.ReadExternalStorage);
        if (HasPermissionInManifest(global::Android.Manifest.Permission.WriteExternalStorage))
          results.Add(global::Android.Manifest.Permission.WriteExternalStorage);
        break;

      case DevicePermission.PushNotifications:
        // https://developer.android.com/develop/ui/views/notifications/notification-permission
        // https://developer.android.com/about/versions/13/behavior-changes-13#notification-permission

        var isPastTIRAMISU = global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.Tiramisu;
        // Uses the device's running SDK, unlike the target-SDK test in CheckPermissionStatusAsync.
        // Below Android 13 (Tiramisu) the list stays empty, so the status check reports Restricted
        // and no prompt is shown.
        if (isPastTIRAMISU && HasPermissionInManifest(global::Android.Manifest.Permission.PostNotifications))
          results.Add(global::Android.Manifest.Permission.PostNotifications);
        break;

      default:
        return null;
    }

    return results;
  }

  /// <summary>
  /// Compares names case-insensitively against the package's requested permissions. The first
  /// successful read uses the Permissions flag and caches the list, and later calls answer from the
  /// cache without an activity. A missing activity, null package info, null list or an exception
  /// yields false, and the cache stays null, so the next call reads again.
  /// </summary>
  private bool HasPermissionInManifest(string permission)
  {
    try
    {
      if(_requestedPermissions != null)
        return _requestedPermissions.Any(r => r.Equals(permission, StringComparison.InvariantCultureIgnoreCase));

      var context = _activityManager.CurrentActivity;
      if (context == null)
      {
        _logger.Debug("Unable to detect current Activity or App Context.");
        return false;
      }

      var packageInfo = context.PackageManager.GetPackageInfo(context.PackageName, global::Android.Content.PM.PackageInfoFlags.Permissions);
      if (packageInfo == null)
      {
        _logger.Debug("Unable to get Package info, will not be able to determine permissions to request.");
        return false;
      }

      _requestedPermissions = packageInfo.RequestedPermissions;

      if (_requestedPermissions == null)
      {
        _logger.Debug("There are no requested permissions, please check to ensure you have marked permissions you want to request.");
        return false;
      }

      return _requestedPermissions.Any(r => r.Equals(permission, StringComparison.InvariantCultureIgnoreCase));
    }
    catch(Exception ex)
    {
      _logger.Debug("Unable to check manifest for permission: " + ex);
    }

    return false;
  }
}
