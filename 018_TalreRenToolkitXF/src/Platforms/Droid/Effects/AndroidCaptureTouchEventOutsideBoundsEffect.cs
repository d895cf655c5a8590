using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;
using System.Collections.Generic;
using Android.Views;
using ReactiveUI;
using TalreRen.Toolkit.XF.Platforms.Droid.Views;
using System.Reactive.Disposables;
using TalreRen.Toolkit.XF.Extensions;


namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    [Preserve(AllMembers = true)]
    public class AndroidCaptureTouchEventOutsideBoundsEffect : PlatformEffect
    {
        /// <summary>
        /// Only these touch actions are meant to be forwarded.
        /// </summary>
        private static readonly HashSet<MotionEventActions> _dispatchableMotionEventActions = new HashSet<MotionEventActions>() {
            MotionEventActions.Down,
            MotionEventActions.Up,
            MotionEventActions.Cancel,
            MotionEventActions.Outside,
        };

        private CompositeDisposable _disposables;

        protected override void OnDetached()
        {
            // Throws if the effect detaches while _disposables is still null.
            _disposables.Dispose();
        }

        
    }
}
