/*
 * Reports whether the system is in light or dark mode from the night bits of the current
 * configuration's UI mode, and publishes the value as an observable. A single instance is created
 * lazily by GetInstance, and only the context provider from that first call is kept. The
 * observable reads the style again only when OnConfigurationChanged is called, so the host must
 * forward configuration changes for subscribers to see new values.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using ApplicationService.Contract.UI;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using AndroidOSBuild = Android.OS.Build;
using AndroidBuildVersionCodes = Android.OS.BuildVersionCodes;

namespace ApplicationService.Android.UI;

public class AndroidSystemUIStyleService : ISystemUIStyleService
{
  private static AndroidSystemUIStyleService? _instance;

  private readonly Func<global::Android.Content.Context?> _contextProvider;
  private readonly Subject<Unit>? _refreshValueSubject;

  private AndroidSystemUIStyleService(Func<global::Android.Content.Context?>? contextProvider = null)
  {
    _contextProvider = contextProvider ?? (() => global::Android.App.Application.Context);
    if (AndroidOSBuild.VERSION.SdkInt >= AndroidBuildVersionCodes.Froyo)
    {
      _refreshValueSubject = new Subject<Unit>();
      // Each subscriber receives the current style at once and then one fresh read per refresh
      // signal. Repeats are dropped: two configuration changes that both leave dark mode produce a
      // single Dark.
      SystemUIStyle = _refreshValueSubject
        .StartWith(Unit.Default)
        .Select(_ => CurrentSystemUIStyle)
        .DistinctUntilChanged();
    }
    else
    {
      SystemUIStyle = Observable.Return(CurrentSystemUIStyle);
    }
  }

  public static AndroidSystemUIStyleService GetInstance(Func<global::Android.Content.Context?>? contextProvider = null)
  {
    // Later calls return the existing instance and ignore their contextProvider argument.
    _instance ??= new AndroidSystemUIStyleService(contextProvider);
    return _instance;
  }

  public UIStyle CurrentSystemUIStyle
  {
    get
    {
      if(AndroidOSBuild.VERSION.SdkInt >= AndroidBuildVersionCodes.Froyo)
      {
        var uiMode = _contextProvider()!.Resources!.Configuration!.UiMode;
        var nightModeFlags = uiMode & UiMode.NightMask;

        return Convert(nightModeFlags);
      }
      return UIStyle.Light;
    }
  }

  public IObservable<UIStyle> SystemUIStyle { get; }

  public void OnConfigurationChanged(Configuration newConfig)
  {
    _refreshValueSubject?.OnNext(Unit.Default);
  }

  /// <summary>
  /// Any night value other than NightNo or NightYes, such as NightUndefined, maps to Unspecified.
  /// </summary>
  private static UIStyle Convert(UiMode mode)
  {
    return mode switch
    {
      UiMode.NightNo => UIStyle.Light,
      UiMode.NightYes => UIStyle.Dark,
      _ => UIStyle.Unspecified,
    };
  }
}
