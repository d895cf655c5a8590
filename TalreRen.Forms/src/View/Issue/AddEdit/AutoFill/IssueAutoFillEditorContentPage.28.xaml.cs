using System.Reactive.Linq;
using Common.Reactive.Contract;
using Presentation;
using Presentation.UI.Generic.Contract;
using Presentation.UI.Generic.Contract.Control.ListView;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.View.DataTemplate;
using TalreRen.Toolkit.XF.Control;
using Xamarin.Forms.Xaml;
using DynamicData;
using ReactiveUI.Validation.Extensions;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
    public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
    {
    }
}
