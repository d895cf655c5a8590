/*
 * Shows a toast for a caller-chosen duration by repeatedly re-showing a long toast from a
 * CountDownTimer, since Android toasts offer only fixed lengths. The timer is created and started
 * on the UI thread of the context returned by the provider. Each one-second tick replaces the
 * previous toast, and on finish the last toast is cancelled.
 */
using System;
using ApplicationService.Contract.Message;
using Context = Android.Content.Context;
using Android.Widget;
using ApplicationService.Android.Extension;
using Android.OS;

namespace ApplicationService.Android.Message
{
    public class AndroidToastMessageService : IToastMessageService
    {
        #region Fields

        private readonly Func<Context> _contextProvider;

        #endregion

        #region Constructors

        public AndroidToastMessageService(Func<Context> contextProvider)
        {
            _contextProvider = contextProvider;
        }

        #endregion

        #region IToastMessageService Implementation

        public void Show(ToastConfiguration toastConfiguration)
        {
            Show(toastConfiguration.Message, (int)toastConfiguration.Duration.TotalMilliseconds, toastConfiguration.ToastType);
        }

        #endregion

        #region Private methods

        private void Show(string text, int durationInMs, ToastType toastType)
        {
            var context = _contextProvider();

            context.RunOnUiThread(() =>
            {
                // CountDownTimer fires its first tick right after Start, so a 5000 ms duration
                // with the 1000 ms interval ticks about five times, each time replacing the toast.
                new Timer(durationInMs, 1000, context, () => Toast.MakeText(context, text, ToastLength.Long)).Start();
            });
        }

        private void Show(string text, TimeSpan duration, ToastType toastType = default)
        {
            Show(text, (int)duration.TotalMilliseconds, toastType);
        }

        #endregion

        #region Custom Timer for Android LongToast

        /// <summary>
        /// Holds the toast currently on screen so each tick can cancel it before showing a new one,
        /// keeping at most one visible.
        /// </summary>
        private class Timer : CountDownTimer
        {
            #region Fields

            private Toast? _toast;
            private readonly Context _context;
            private readonly Func<Toast> _toastFactory;

            #endregion

            #region Constructor

            public Timer(long millisInFuture, long countDownInterval, Context context, Func<Toast> toastFactory) : base(millisInFuture, countDownInterval)
            {
                _context = context;
                _toastFactory = toastFactory;
            }

            #endregion

            #region CountDownTimer implementation

            public override void OnFinish()
            {
                try
                {
                    _toast?.Cancel();
                    _toast = null;
                }
                catch { }
            }

            public override void OnTick(long millisUntilFinished)
            {
                // Exceptions from cancelling, creating or showing are swallowed, so one failing
                // toast does not stop the remaining ticks.
                try
                {
                    _toast?.Cancel();
                    _toast = _toastFactory();
                    _toast.Show();
                }
                catch { }
            }

            #endregion
        }

        #endregion
    }
}
