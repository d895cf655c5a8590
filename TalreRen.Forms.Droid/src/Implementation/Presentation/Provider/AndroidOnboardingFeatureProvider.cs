/*
 * Supplies a fixed sequence of five onboarding screens. Each screen pairs localized title and
 * description strings with its own image and a shared background image, both read from the app's
 * Android assets. The list is built lazily on the first read of OnboardingFeatures, so the context
 * provider is called then rather than at construction, and the strings are captured in the culture
 * active at that moment. Each feature keeps the context's asset manager and opens its images only
 * when asked.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Common.Extension;
using Presentation.Contract.Provider;
using Presentation.Resources.i18n;
using ReactiveUI.Fody.Helpers;

namespace TalreRen.Forms.Droid.Implementation.Presentation.Provider
{
    public class AndroidOnboardingFeatureProvider : IOnboardingFeatureProvider
    {
        /// <summary>
        /// Prefix joined to every asset name below, so a name becomes a path relative to the assets
        /// root, e.g. Onboarding/onboarding_plot_issues_feature.webp.
        /// </summary>
        private const string _onboardingAssetDir = "Onboarding/";

        private readonly Func<Context> _contexProvider;
        private readonly Lazy<IEnumerable<IOnboardingFeature>> _onBoardingFeatures;

        public AndroidOnboardingFeatureProvider(Func<Context> contexProvider)
        {
            contexProvider.AssertNotNull(nameof(contexProvider));

            _contexProvider = contexProvider;

            // Lazy defers the context lookup and list creation until first use, then returns the
            // same list on every later read. With the default thread-safety mode, concurrent first
            // reads still build it only once.
            _onBoardingFeatures = new Lazy<IEnumerable<IOnboardingFeature>>(() =>
            {
                var assetManager = _contexProvider().Assets;
                return new List<IOnboardingFeature>()
                    {
                        new OnboardingFeature(assetManager)
                        {
                            Title = Strings.OnboardingFormDigitisationFeatureTitle,
                            Description = Strings.OnboardingFormDigitisationFeatureDescription,
                            FeatureImageAssetName = $"{_onboardingAssetDir}onboarding_digitise_forms_feature.webp",
                            BackgroundImageAssetName = $"{_onboardingAssetDir}onboarding_feature_background_image.jpg",
                        },
                        new OnboardingFeature(assetManager)
                        {
                            Title = Strings.OnboardingIssuePlottingFeatureTitle,
                            Description = Strings.OnboardingIssuePlottingFeatureDescription,
                            FeatureImageAssetName = $"{_onboardingAssetDir}onboarding_plot_issues_feature.webp",
                            BackgroundImageAssetName = $"{_onboardingAssetDir}onboarding_feature_background_image.jpg",
                        },
                        new OnboardingFeature(assetManager)
                        {
                            Title = Strings.OnboardingDocumentManagementFeatureTitle,
                            Description = Strings.OnboardingDocumentManagementFeatureDescription,
                            FeatureImageAssetName = $"{_onboardingAssetDir}onboarding_document_management_feature.webp",
                            BackgroundImageAssetName = $"{_onboardingAssetDir}onboarding_feature_background_image.jpg",
                        },
                        new OnboardingFeature(assetManager)
                        {
                            Title = Strings.OnboardingTeamConnectionFeatureTitle,
                            Description = Strings.OnboardingTeamConnectionFeatureDescription,
                            FeatureImageAssetName = $"{_onboardingAssetDir}onboarding_connect_teams_feature.webp",
                            BackgroundImageAssetName = $"{_onboardingAssetDir}onboarding_feature_background_image.jpg",
                        },
                        new OnboardingFeature(assetManager)
                        {
                            Title = Strings.OnboardingProjectSelectionFeatureTitle,
                            Description = Strings.OnboardingProjectSelectionFeatureDescription,
                            FeatureImageAssetName = $"{_onboardingAssetDir}onboarding_project_selection_feature.webp",
                            BackgroundImageAssetName = $"{_onboardingAssetDir}onboarding_feature_background_image.jpg",
                        },
                    };
            });
        }

        /// <summary>
        /// The returned feature objects are shared by every caller, since the list is cached after
        /// the first read.
        /// </summary>
        public IEnumerable<IOnboardingFeature> OnboardingFeatures => _onBoardingFeatures.Value;

        /// <summary>
        /// Onboarding item whose Title and Description raise ReactiveUI change notifications
        /// through the Reactive attribute, while the image streams are opened from the asset
        /// manager only on demand.
        /// </summary>
        private class OnboardingFeature : ReactiveUI.ReactiveObject, IOnboardingFeature
        {
            private readonly AssetManager _assetManager;

            public OnboardingFeature(AssetManager assetManager)
            {
                _assetManager = assetManager;
            }

            [Reactive] public string Title { get; set; }

            [Reactive] public string Description { get; set; }

            /// <summary>
            /// Each read opens a new asset stream for the current FeatureImageAssetName, so the
            /// caller owns and must dispose it. An unknown name makes AssetManager.Open throw.
            /// </summary>
            public System.IO.Stream FeatureImage => _assetManager.Open(FeatureImageAssetName);

            public System.IO.Stream BackgroundImage => _assetManager.Open(BackgroundImageAssetName);

            public string FeatureImageAssetName { get; set; }
            /// <summary>
            /// Plain properties, set once by the initializers above and read only when the image
            /// streams are opened.
            /// </summary>
            public string BackgroundImageAssetName { get; set; }
        }
    }
}
