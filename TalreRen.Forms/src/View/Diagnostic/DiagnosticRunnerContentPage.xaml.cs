/*
 * Code-behind for a XAML page, typed on DiagnosticRunnerViewModel through the generic base page.
 */
using Presentation.ViewModel.Diagnostic;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.Diagnostic
{
    public partial class DiagnosticRunnerContentPage : BaseContentPage<DiagnosticRunnerViewModel>
    {
        public DiagnosticRunnerContentPage()
        {
            // Builds the controls declared in the page's XAML markup; without this call the page
            // shows nothing.
            InitializeComponent();
        }
    }
}
