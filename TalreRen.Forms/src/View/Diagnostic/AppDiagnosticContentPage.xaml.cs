/*
 * A Xamarin.Forms page tied to AppDiagnosticViewModel through BaseContentPage, whose own code only
 * builds the layout declared in XAML.
 */
using System.Reactive.Disposables;
using System.Reactive.Threading.Tasks;
using Presentation.ViewModel.Diagnostic;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Diagnostic
{
    public partial class AppDiagnosticContentPage : BaseContentPage<AppDiagnosticViewModel>
    {
        public AppDiagnosticContentPage()
        {
            // Builds the controls from the matching XAML, so named elements can't be used before
            // this call.
            InitializeComponent();
        }
    }
}
