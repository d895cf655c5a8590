/*
 * Builds the auto-fill editor page by loading its XAML layout at runtime and registering an
 * activation handler with ReactiveUI.
 */
using Presentation.UI.Generic.Presenter;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using System.Reactive.Linq;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill 
{
    public partial class IssueAutoFillEditorContentPage : BaseContentPage<Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel>
    {
        public IssueAutoFillEditorContentPage() 
        {
            // Loads the XAML and fills the ScrollView, FloatingActionButton and
            // FooterButtonsContainer fields, which stay null until this runs.
            __InitComponentRuntime();
            this.WhenActivated(disposable =>
            {
            });
        }
    }
}
