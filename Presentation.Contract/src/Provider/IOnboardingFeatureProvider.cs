using System.Collections.Generic;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// Declares methods for accessing onboarding data.
    /// </summary>
    public interface IOnboardingFeatureProvider
    {
        /// <summary>
        /// Gets the onboarding features.
        /// </summary>
        IEnumerable<IOnboardingFeature> OnboardingFeatures { get; }
    }
}
