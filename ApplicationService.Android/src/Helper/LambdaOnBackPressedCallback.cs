/*
 * Adapts an Action into an AndroidX back-press callback, so a lambda can be registered with an
 * OnBackPressedDispatcher; the enabled flag goes to the base class.
 */
using System;
using AndroidX.Activity;

namespace ApplicationService.Android.Helper
{
    class LambdaOnBackPressedCallback : OnBackPressedCallback
    {
        private readonly Action _onBackPressedHandler;
        public LambdaOnBackPressedCallback(bool enabled, Action onBackPressedHandler) : base(enabled)
        {
            _onBackPressedHandler = onBackPressedHandler;
        }
        public override void HandleOnBackPressed()
        {
            _onBackPressedHandler.Invoke();
        }
    }
}
