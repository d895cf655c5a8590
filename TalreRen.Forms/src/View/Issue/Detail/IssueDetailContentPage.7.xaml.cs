using System.Diagnostics.CodeAnalysis;

using TalreRen.Forms.View.Base;

using Presentation.ViewModel.Issue.Detail;

using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.Detail
{
    [SuppressMessage("ReSharper", "UnusedType.Global")]
    public partial class IssueDetailContentPage : BaseWithBannerContentPage<IssueDetailViewModel>
    {
    }
}
