namespace TalreRen.Forms.View.FormViewer.History.Control.Inline
{
    using Common.Contract.Logger;
    using Presentation.ViewModel.Common;
    using Presentation.ViewModel.FormViewer.History.Control.Inline;
    using ReactiveUI;
    using TalreRen.Forms.View.Base;
    using Xamarin.CommunityToolkit.Extensions;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class InlineFormHistoryControlContentView : BaseContentView<InlineFormHistoryControlViewModel>,
        IFormHistoryControlView
    {
    }
}
