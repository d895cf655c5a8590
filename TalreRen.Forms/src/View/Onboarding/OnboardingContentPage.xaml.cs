/*
 * Code-behind for the onboarding page, typed on OnboardingViewModel, which loads its XAML layout
 * and reports no navigation bar.
 */
using Presentation.ViewModel.Onboarding;
using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Onboarding
{
    public partial class OnboardingContentPage : BaseContentPage<OnboardingViewModel>
    {
        public OnboardingContentPage()
        {
            // Creates the controls declared in the XAML file; they are unusable before this runs.
            InitializeComponent();
        }

        public override bool HasNavigationBar => false;
    }
}
