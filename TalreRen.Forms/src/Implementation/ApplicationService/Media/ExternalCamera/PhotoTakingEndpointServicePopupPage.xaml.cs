/*
 * Popup page that shows capture progress. It subscribes to the given progress stream when it
 * appears, marshals values to the main thread and writes each one to the progress bar. It drops
 * the subscription once its disappearing animation ends.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.ExternalCamera
{
    [SuppressMessage("ReSharper", "AccessToStaticMemberViaDerivedType")]
    public partial class PhotoTakingEndpointServicePopupPage : BasePopupPage
    {
        private readonly IObservable<double> _captureProgress;
        private IDisposable _captureProgressDisposable;

        public PhotoTakingEndpointServicePopupPage(IObservable<double> captureProgress)
        {
            InitializeComponent();

            _captureProgress = captureProgress;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Disposing any earlier subscription keeps repeated appearances from stacking
            // handlers.
            _captureProgressDisposable?.Dispose();

            _captureProgressDisposable = _captureProgress
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(p => ProgressBar.Percentage = (float)p);
        }

        protected override void OnDisappearingAnimationEnd()
        {
            base.OnDisappearingAnimationEnd();

            // Stops progress updates once the page has finished leaving the screen.
            _captureProgressDisposable?.Dispose();
        }
    }
}
