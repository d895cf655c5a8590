using System.ComponentModel;
using System.IO;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// Onboarding feature.
    /// </summary>
    public interface IOnboardingFeature: INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the title of the onboarding feature.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Gets the description of the onboarding feature.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the image of the onboarding feature.
        /// </summary>
        Stream FeatureImage { get; }

        /// <summary>
        /// Gets the background image of the onboarding feature.
        /// </summary>
        Stream BackgroundImage { get; }
    }
}
