using Presentation.UI.Generic.Utility;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using ReactiveUI;
using TalreRen.Forms.Utility;
using TalreRen.Forms.View.Base;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamanimation;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
	public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
	{
	}
}
