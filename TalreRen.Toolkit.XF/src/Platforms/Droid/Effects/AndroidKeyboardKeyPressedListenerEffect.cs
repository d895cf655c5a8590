/*
 * Forwards keyboard actions from an Android EditText, or the EditText inside a TextInputLayout, to
 * the IKeyboardKeyPressedListener set on KeyboardKeyPressedListenerEffect. IME editor actions and
 * hardware-style key presses are each turned into a Key value. The listener's return value marks
 * the event as handled. Both event subscriptions go into a CompositeDisposable made on attach, and
 * disposing it on detach removes the handlers.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Google.Android.Material.TextField;
using Key = TalreRen.Toolkit.XF.Effects.Key;
using EditText = Android.Widget.EditText;
using IKeyboardKeyPressedListener = TalreRen.Toolkit.XF.Effects.IKeyboardKeyPressedListener;
using KeyboardKeyPressedListenerEffect = TalreRen.Toolkit.XF.Effects.KeyboardKeyPressedListenerEffect;
using KeyEvent = Android.Views.KeyEvent;
using View = Android.Views.View;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class AndroidKeyboardKeyPressedListenerEffect : Xamarin.Forms.Platform.Android.PlatformEffect
    {
        private CompositeDisposable _disposables;

        private View View => Control ?? Container;

        private KeyboardKeyPressedListenerEffect Effect =>
            Element.Effects.FirstOrDefault(e =>
                e is KeyboardKeyPressedListenerEffect) as KeyboardKeyPressedListenerEffect;

        protected override void OnAttached()
        {
            // Created before the type check, so OnDetached has something to dispose even when the
            // view is of neither supported type and nothing was subscribed.
            _disposables = new CompositeDisposable();
            var listener = Effect.KeyboardKeyPressedListener;
            if (View is EditText editText)
            {
                SetUpForEditText(listener, editText);
            }
            else if (View is TextInputLayout textInputLayout)
            {
                SetUpForEditText(listener, textInputLayout.EditText);
            }
        }

        protected override void OnDetached()
        {
            _disposables.Dispose();
        }

        private void SetUpForEditText(IKeyboardKeyPressedListener listener, EditText editText)
        {
            Observable.FromEventPattern<EditText.EditorActionEventArgs>(
                    h => editText.EditorAction += h,
                    h => editText.EditorAction -= h)
                .Subscribe(p =>
                {
                    EditText.EditorActionEventArgs args = p.EventArgs;
                    // Only Done and Search are told apart. Any other IME action reaches the
                    // listener as Key.Unknown.
                    Key key = args.ActionId switch
                    {
                        ImeAction.Done => Key.Done,
                        ImeAction.Search => Key.Search,
                        _ => Key.Unknown
                    };

                    args.Handled = listener.OnKeyPressed(Element, key);
                })
                .DisposeWith(_disposables);

            Observable.FromEventPattern<View.KeyEventArgs>(
                    h => editText.KeyPress += h,
                    h => editText.KeyPress -= h)
                .Subscribe(p =>
                {
                    View.KeyEventArgs e = p.EventArgs;
                    // Only key-down events are forwarded, so each physical press reaches the
                    // listener once. Up and repeat-style actions are left unhandled so the
                    // platform still processes them.
                    if (e.Event.Action != KeyEventActions.Down)
                    {
                        e.Handled = false;
                        return;
                    }

                    // Enter becomes Return and Del (backspace) becomes Delete. Every other key
                    // code is reported as Unknown.
                    Key key = e.KeyCode switch
                    {
                        Keycode.Enter => Key.Return,
                        Keycode.Del => Key.Delete,
                        _ => Key.Unknown
                    };

                    // Returning true from the listener consumes the key, so the EditText does not
                    // apply it itself.
                    e.Handled = listener.OnKeyPressed(Element, key);
                })
                .DisposeWith(_disposables);
        }
    }
}
