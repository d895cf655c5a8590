// Stands in for Android.OS.CountDownTimer: once started, OnTick runs at each interval and OnFinish at the end, on
// the main looper.
using System.Threading;

namespace Android.OS
{
    public abstract partial class CountDownTimer : Java.Lang.Object
    {
        private readonly long _millisInFuture;
        private readonly long _countDownInterval;
        private Timer _timer;
        private long _elapsed;

        protected CountDownTimer(long millisInFuture, long countDownInterval)
        {
            _millisInFuture = millisInFuture;
            _countDownInterval = countDownInterval;
        }

        public abstract void OnTick(long millisUntilFinished);

        public abstract void OnFinish();

        public CountDownTimer Start()
        {
            Cancel();
            _elapsed = 0;
            _timer = new Timer(_ =>
            {
                // The time left is counted in whole intervals here, not read from the clock as on
                // Android, so a late tick does not shorten the countdown.
                var left = _millisInFuture - _elapsed;
                _elapsed += _countDownInterval;
                if (left <= 0)
                {
                    Cancel();
                    Looper.Post(OnFinish);
                }
                else
                {
                    Looper.Post(() => OnTick(left));
                }
            }, null, 0, _countDownInterval);
            return this;
        }

        public void Cancel()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
