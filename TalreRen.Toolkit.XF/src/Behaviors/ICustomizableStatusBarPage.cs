/*
 * Page contract giving a status bar color and an optional style, plus observables that ask for the
 * customizations to be reapplied or suspended.
 */
using System;
using System.Reactive;

using Xamarin.Forms;

using TalreRen.Toolkit.XF.Controls;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public interface ICustomizableStatusBarPage : IPage
    {
        Color StatusBarColor { get; }

        StatusBarStyle? StatusBarStyle { get; }

        IObservable<Unit> ReApplyStatusBarCustomizations { get; }

        IObservable<bool> SuspendStatusBarCustomizations { get; }
    }
}
