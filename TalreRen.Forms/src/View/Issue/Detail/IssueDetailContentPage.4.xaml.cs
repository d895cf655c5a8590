/*
 * Issue detail page that subscribes to its view model's load and save status, fades its content in
 * once loading ends, and sizes the banner by whether an image is set. When the page disappears
 * after a save, it broadcasts the issue through MessagingCenter.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.Issue.Detail.Field;
using ReactiveUI;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LoadStatus = Presentation.Contract.Status.LoadStatus;

namespace TalreRen.Forms.View.Issue.Detail
{
    public partial class IssueDetailContentPage : BaseWithBannerContentPage<IssueDetailViewModel>
    {
        public IssueDetailContentPage()
        {
            InitializeComponent();

            // Both subscriptions go into Disposables so they are released along with the page's
            // other disposables.
            Disposables.Add(ViewModel.WhenAnyValue(f => f.LoadStatus).Subscribe(HandleLoadStatus));
            Disposables.Add(ViewModel.WhenAnyValue(f => f.SaveStatus).Subscribe(HandleSaveStatus));
        }

        protected override void OnDisappearing() {
            base.OnDisappearing();

            // An issue without an original status has nothing to report, so the method returns
            // before touching the activity indicator.
            if (ViewModel.Model.Object.OriginalStatus == null) {
                return;
            }

            if (!ViewModel.Model.Object.HasAddress) {
                ActivityIndicator.IsRunning = false;
                return;
            }

            // Unsaved edits leave the indicator as it is and send no message.
            if (!ViewModel.Model.Object.Saved) {
                return;
            }

            ActivityIndicator.IsRunning = true;

            // The payload pairs the issue model with its original status and MapNear.
            MessagingCenter.Send(this, Constant.MessageCenter.Issues.IssueChanged,
                ViewModel.Model.Object.GetModel().AsTuple(ViewModel.Model.Object.OriginalStatus, ViewModel.Model.Object.MapNear));
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private async Task OnLoadComplete() {
            // The token is taken before any await so a later load can cancel the steps that follow
            // the fade.
            var cancellationToken = ViewModel!.LoadCancellationToken.Next();

            switch (LoadStatus) {
                case LoadStatus.Loading:
                    break;
                case LoadStatus.Success:
                    // A successful load with no original status skips the fade-in, and the view
                    // keeps its current opacity.
                    if (ViewModel.Model.Object.OriginalStatus == null) {
                        break;
                    }

                    await View.FadeTo(1, Constant.AnimationTime * 2, Easing.SinOut);
                    break;
                case LoadStatus.ApiOrInternetFailure:
                case LoadStatus.BusinessFailure:
                case LoadStatus.ClientFailure:
                    await View.FadeTo(1, Constant.AnimationTime * 2, Easing.SinOut);
                    if (cancellationToken.IsCancellationRequested) {
                        return;
                    }

                    // First throws if the view has no Label child. This fade is not awaited.
                    View.Children.First(f => f is Label).FadeTo(0, Constant.AnimationTime, Easing.SinIn);
                    break;
                case LoadStatus.NotLoaded:
                case LoadStatus.Saving:
                // The combined Success and Saving flag value is treated as invalid here and
                // throws.
                case LoadStatus.Success | LoadStatus.Saving:
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override double GetBannerHeight() {
            // For a page 900 high, the banner is 300 with an image and 150 without.
            return BannerImage.BackgroundImageSource != null ? Size.Height / 3 : Size.Height / 6;
        }

        protected override Page CreatePlatformRenderPage() {
            return new IssueDetailContentPage(ViewModel);
        }
    }
}
