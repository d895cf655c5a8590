using System.Diagnostics.CodeAnalysis;
using Common.IoC.Contract;
using Presentation.View;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class IssueAutoFillEditorContentPage :
        BaseContentPage<IssueAutoFillEditorViewModel> { }
}
