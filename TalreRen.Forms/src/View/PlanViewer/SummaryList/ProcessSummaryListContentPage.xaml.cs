/*
 * Code-behind for a XAML page bound through BaseContentPage to ProcessSummaryListViewModel, whose
 * layout comes entirely from the compiled XAML.
 */
using System.Reactive.Disposables;
using Presentation.ViewModel;
using Presentation.ViewModel.PlanViewer.SummaryList;
using ReactiveUI;
using TalreRen.Forms.Controls.Menu;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.View.Process.CollectionItem;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Controls.Menu;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using TalreRen.Toolkit.XF.Resources.i18n;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.PlanViewer.SummaryList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProcessSummaryListContentPage : BaseContentPage<ProcessSummaryListViewModel>
    {
        public ProcessSummaryListContentPage()
        {
            // InitializeComponent is generated from the paired XAML and builds the declared
            // controls, so it must run before any code uses named elements.
            InitializeComponent();
        }
    }
}
