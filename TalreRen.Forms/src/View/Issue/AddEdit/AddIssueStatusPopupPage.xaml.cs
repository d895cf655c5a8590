/*
 * Defines a popup page based on BasePopupPage for AddIssueStatusViewModel; its constructor only
 * loads the page's XAML.
 */
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Common;
using ReactiveUI;
using Xamarin.Forms;
using System.Reactive;

namespace TalreRen.Forms.View.Issue.AddEdit
{
    public partial class AddIssueStatusPopupPage : BasePopupPage<AddIssueStatusViewModel>
    {
        public AddIssueStatusPopupPage()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
