/*
 * Code-behind for a XAML content view whose base class is typed to
 * InlineFormHistoryControlViewModel, and which can be used wherever IFormHistoryControlView is
 * expected.
 */
using Presentation.ViewModel.FormViewer.History.Control.Inline;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.History.Control.Inline {

    public partial class InlineFormHistoryControlContentView : BaseContentView<InlineFormHistoryControlViewModel>,
                                                               IFormHistoryControlView {

        public InlineFormHistoryControlContentView() {
            // Builds the controls declared in the matching XAML, so it must run before any code
            // uses them.
            InitializeComponent();
        }

    }

}
