using Presentation.ViewModel.Common;
using Presentation.ViewModel.LinkField.Add.Document;
using ReactiveUI;
using ReactiveUI.Validation.Extensions;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.LinkField.Add.Document
{
    public partial class LinkDocumentListPreviewContentPage : BaseWithBannerContentPage<LinkDocumentListPreviewViewModel>
    {
    }
}
