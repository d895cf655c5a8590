/*
 * Code-behind for a XAML content view typed to the inline history control view model and exposed
 * as an IFormHistoryControlView.
 */
using System.Diagnostics.CodeAnalysis;
using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.History.Control.Inline
{
    [SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
    public partial class InlineFormHistoryControlContentView : BaseContentView<Presentation.ViewModel.FormViewer.History.Control.Inline.InlineFormHistoryControlViewModel>, IFormHistoryControlView
    {
        public InlineFormHistoryControlContentView()
        {
            // Loads the XAML markup; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
