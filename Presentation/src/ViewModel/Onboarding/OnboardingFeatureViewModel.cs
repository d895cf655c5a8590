/*
 * Exposes an onboarding feature's title, description, feature image and background image to the
 * view by reading each one from a wrapped feature object on every access, while the base class
 * supplies activation, logging and tracking.
 */
using System.IO;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Provider;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Onboarding
{
    public class OnboardingFeatureViewModel : ActivableBaseViewModel, IOnboardingFeature
    {
        private readonly IOnboardingFeature _feature;

        public OnboardingFeatureViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, IOnboardingFeature feature) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // A null feature is rejected here, so each property getter below can read from
            // _feature without a null check.
            feature.AssertNotNull(nameof(feature));
            _feature = feature;
        }

        public string Title => _feature.Title;
        public string Description => _feature.Description;
        public Stream FeatureImage => _feature.FeatureImage;
        public Stream BackgroundImage => _feature.BackgroundImage;
    }
}
