/*
 * Shows an issue's aggregated history in a list whose item templates are chosen by field
 * view-model type, with a bottom sheet for detail. Selecting an item expands the sheet, and
 * scrolling the list by hand collapses it again.
 */
using System;
using System.Collections;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using ReactiveUI;
using TalreRen.Toolkit.XF.Effects;
using Presentation.ViewModel.Issue.History;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Forms.Controls.History;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Core;

namespace TalreRen.Forms.View.Issue.History
{
    public partial class IssueAggregatedHistoryContentPage : BaseContentPage<IssueAggregatedHistoryViewModel>
    {
        public IssueAggregatedHistoryContentPage() 
        {
            // Must run first: it creates HistoryListView and the named templates that the lines
            // below read.
            InitializeComponent();

            // The field kinds whose cells are built in code join the ones the XAML maps.
            var fieldTemplates = ((TypedDataTemplateSelector)HistoryListView.ItemTemplate).TypedDataTemplates;
            // The cell factory is wrapped in a DataTemplate, so a new cell is made each time the
            // template is used.
            fieldTemplates.Add(new DictionaryEntry(typeof(ICheckboxValueFieldViewModel), new DataTemplate(CreateCheckboxValueFieldCell)));
            fieldTemplates.Add(new DictionaryEntry(typeof(IPassFailNaValueFieldViewModel), PassFailNaValueFieldTemplate));
            fieldTemplates.Add(new DictionaryEntry(typeof(INoValueFieldViewModel), CreateNoValueFieldTemplate()));
        }

        protected override void InitUi(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            base.InitUi(disposables);
            // Null selections are skipped so clearing the selection leaves the sheet as it is, and
            // the change is applied on the main thread because IsExpanded is a UI property.
            this.WhenAnyValue(x => x.ViewModel.SelectedItem)
                .Where(i => i != null)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(item => 
                {
                    this.AggregatedHistoryContentView.BottomSheetView.IsExpanded = true;
                })
                .DisposeWith(disposables);
        }

        public void OnListViewScrolled(object sender, TalreRen.Toolkit.XF.Effects.ScrolledEventArgs e)
        {
            // Scrolls that the code starts are ignored, so only the user's own scrolling closes
            // the sheet.
            if (e.ScrollSource != TalreRen.Toolkit.XF.Effects.ScrollSource.UserInteraction) { return; }

            this.AggregatedHistoryContentView.BottomSheetView.IsExpanded = false;
        }
    }
}
