using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Presentation.ViewModel.Issue.History;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Splat;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.History;

/// <summary>
/// <see cref="T:TalreRen.Forms.View.Issue.History.IssueChronologicalHistoryContentView" /> Xaml Interaction Logic.
/// </summary>
public partial class IssueChronologicalHistoryContentView
{
}
