using System.Reactive.Disposables;
using Presentation.ViewModel.FormViewer.History.Control.Inline;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.History.Control.Inline
{
    public partial class InlineFormHistoryControlContentView : BaseContentView<InlineFormHistoryControlViewModel>, IFormHistoryControlView
    {
    }
}
