/*
 * Exposes an EditText's focus as an observable and gives it focus together with the soft keyboard.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Android.Content;
using Android.Views.InputMethods;
using Android.Widget;
using TalreRen.Toolkit.XF.Platforms.Droid.Helpers;
using System.Reactive.Disposables;


namespace TalreRen.Toolkit.XF.Platforms.Droid.Extensions.View
{
    public static class EditTextExtensions
    {
        public static IObservable<bool> FocusObservable(this EditText editText)
        {
            // Each subscription adds its own listener through the shared add helper, so other
            // focus listeners keep working, emits the current focus state at once, and removes its
            // listener on dispose.
            return Observable.Create<bool>(obs => {
                var listener = new LambdaOnFocusChangeListener((view, hasFocus) =>
                {
                    obs.OnNext(hasFocus);
                });

                editText.AddOnFocusChangeListener(listener);
                obs.OnNext(editText.HasFocus);

                return Disposable.Create(() => {
                    editText.RemoveOnFocusChangeListener(listener);
                });
            });
        }

        public static void RequestFocusAndShowKeyboard(this EditText editText, ShowFlags flags = ShowFlags.Forced)
        {
            editText.RequestFocus();
            // The keyboard is requested only if the input method service is found; by default the
            // Forced flag is passed.
            if (editText.Context.GetSystemService(Context.InputMethodService) is InputMethodManager inputMethodManager)
            {
                inputMethodManager.ShowSoftInput(editText, flags);
            }
        }
    }
}
