/*
 * Subclasses have OnInputViewReturned run when the keyboard's Done, Return or Search key is
 * pressed in an InputView. On attach, the behavior wraps the listener on the view's
 * KeyboardKeyPressedListenerEffect in a decorator, or adds a new effect holding a decorator with
 * no inner listener. On detach, it unwraps that decorator to restore the wrapped listener, or
 * removes the effect when nothing was wrapped. Decorators nest, so several such behaviors on one
 * view each keep their action, and the first listener still sees every key.
 */
using System;
using System.Linq;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    /// <summary>
    /// A base class for performing an action when an <see cref="InputView"/>'s keyboard return button is clicked.
    /// </summary>
    public abstract class BaseInputViewOnReturnBehavior : BaseBehavior<InputView>
    {
        /// <summary>
        /// Called when an <see cref="InputView"/> has returned.
        /// </summary>
        protected abstract void OnInputViewReturned();

        /// <inheritdoc />
        protected override void OnAttachedTo(InputView view)
        {
            base.OnAttachedTo(view);

            // Only the first KeyboardKeyPressedListenerEffect is used, and its current listener
            // becomes the inner listener so it keeps receiving keys.
            if (view.Effects.FirstOrDefault(e => e is KeyboardKeyPressedListenerEffect) is KeyboardKeyPressedListenerEffect keyboardKeyPressedListenerEffect)
            {
                keyboardKeyPressedListenerEffect.KeyboardKeyPressedListener = new KeyboardKeyPressedListenerDecorator(OnInputViewReturned, keyboardKeyPressedListenerEffect.KeyboardKeyPressedListener);
            }
            else
            {
                // With no effect yet, the decorator gets no inner listener, and that null later
                // tells OnDetachingFrom to remove the whole effect.
                view.Effects.Add(new KeyboardKeyPressedListenerEffect
                {
                    KeyboardKeyPressedListener = new KeyboardKeyPressedListenerDecorator(OnInputViewReturned)
                });
            }
        }

        /// <inheritdoc />
        protected override void OnDetachingFrom(InputView view)
        {
            base.OnDetachingFrom(view);

            if (view.Effects.FirstOrDefault(e => e is KeyboardKeyPressedListenerEffect) is KeyboardKeyPressedListenerEffect keyboardKeyPressedListenerEffect)
            {
                // A listener that is not a decorator is left in place untouched.
                if (keyboardKeyPressedListenerEffect.KeyboardKeyPressedListener is KeyboardKeyPressedListenerDecorator decorator)
                {
                    // Only the outermost decorator is peeled off, so detaching in reverse order of
                    // attaching restores each earlier listener in turn.
                    if (decorator.KeyboardKeyPressedListener != null)
                    {
                        keyboardKeyPressedListenerEffect.KeyboardKeyPressedListener = decorator.KeyboardKeyPressedListener;
                    }
                    else
                    {
                        view.Effects.Remove(keyboardKeyPressedListenerEffect);
                    }
                }
            }
        }

        /// <summary>
        /// Chains one return action in front of an optional inner listener.
        /// </summary>
        private class KeyboardKeyPressedListenerDecorator : IKeyboardKeyPressedListener
        {
            private readonly Action _onKeyboardReturnAction;
            private readonly IKeyboardKeyPressedListener _keyboardKeyPressedListener;

            public KeyboardKeyPressedListenerDecorator(Action onKeyboardReturnAction, IKeyboardKeyPressedListener keyboardKeyPressedListener = null)
            {
                _onKeyboardReturnAction = onKeyboardReturnAction;
                _keyboardKeyPressedListener = keyboardKeyPressedListener;
            }

            public IKeyboardKeyPressedListener KeyboardKeyPressedListener => _keyboardKeyPressedListener;

            /// <inheritdoc />
            public bool OnKeyPressed(Element sender, Key key)
            {
                // Other keys skip the action and only reach the inner listener.
                if (key == Key.Done || key == Key.Return || key == Key.Search)
                {
                    _onKeyboardReturnAction?.Invoke();
                }

                // The result comes only from the inner listener; with none, Return still invokes
                // the action but the method returns false.
                return _keyboardKeyPressedListener != null && _keyboardKeyPressedListener.OnKeyPressed(sender, key);
            }
        }
    }
}
