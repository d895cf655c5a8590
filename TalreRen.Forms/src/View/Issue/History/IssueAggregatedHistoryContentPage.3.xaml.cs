/*
 * Keeps a history page's controls in step with its view model through ReactiveUI bindings that are
 * all created in the constructor. Each binding watches the view model, mostly its SelectedItem. It
 * drops null links along the path, picks out one value and writes it to a control property, so the
 * page refreshes whenever the selection changes. The title, subtitle and status states each supply
 * a value and an IsNewChange flag, and that flag drives both the change indicator and the
 * visibility of the matching label.
 */
using System.Reactive.Linq;

using DynamicData.Binding;

using ReactiveUI;

using TalreRen.Forms.View.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Presentation.ViewModel.Issue.History;

namespace TalreRen.Forms.View.Issue.History
{
    public partial class IssueAggregatedHistoryContentPage : BaseContentPage<IssueAggregatedHistoryViewModel>
    {
        public IssueAggregatedHistoryContentPage()
        {
            // InitializeComponent must run first because it creates the named XAML controls, such
            // as Toolbar, TitleLabel and AggregatedHistoryContentView, that every binding below
            // writes to.
            InitializeComponent();

            // The Where stops a null command from reaching the toolbar, so the toolbar keeps the
            // command it last received.
            this.WhenAnyValue(t => t.ViewModel!.BackCommand)
                .Where(x => x != null)
                .BindTo(this, view => view.Toolbar.BackCommand);

            this.WhenAnyValue(t => t.ViewModel!.SelectedItem.SnapshotType)
                .Where(x => x != null)
                .BindTo(this, view => view.Title);

            // There are two checks here: the first skips an empty selection before CreatedBy is
            // read, and the second stops a missing author from clearing the subtitle.
            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.CreatedBy)
                .Where(x => x != null)
                .BindTo(this, view => view.Toolbar.SubtitleText);

            // SelectedDate is set on the page itself, and a null date leaves the date already
            // shown in place.
            this.WhenAnyValue(t => t.ViewModel!.SelectedItem.Date)
                .Where(x => x != null)
                .BindTo(this, view => view.SelectedDate);

            this.WhenAnyValue(t => t.ViewModel.AggregatedItems)
                .Where(x => x != null)
                .BindTo(this, t => t.AggregatedHistoryContentView.AggregatedItemsSource);

            // The fields list is handed on only when both the selection and its Fields are
            // present.
            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.Fields)
                .Where(x => x != null)
                .BindTo(this, t => t.AggregatedHistoryContentView.IssueHistoryFieldsSource);

            // This binding has no filter, so a null selection does reach the content view, while
            // the Fields binding above keeps its last list.
            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .BindTo(this, t => t.AggregatedHistoryContentView.SelectedItem);

            // Only the selection is checked here, so a null ClientId is still passed to the label.
            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.ClientId)
                .BindTo(this, t => t.StatusNoteLabelWithIcon.ClientId);

            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.SubtitleState)
                .Where(x => x != null)
                .Select(x => x.Value)
                .BindTo(this, t => t.SubtitleLabel.Text);

            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.SubtitleState)
                .Where(x => x != null)
                .Select(x => x.Value)
                .BindTo(this, t => t.SubtitleLabel.Text);

            // IsNewChange drives the indicator here and the visibility in the next binding. For
            // example, a subtitle state with IsNewChange false hides SubtitleLabel even when its
            // Value holds text.
            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.SubtitleState)
                .Where(x => x != null)
                .Select(x => x.IsNewChange)
                .BindTo(this, t => t.SubtitleLabel.ApplyChangeIndicator);

            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.SubtitleState)
                .Where(x => x != null)
                .Select(x => x.IsNewChange)
                .BindTo(this, t => t.SubtitleLabel.IsVisible);

            // The title label follows the same pattern as the subtitle: when TitleState is
            // missing, nothing is written and the label keeps its text.
            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.TitleState)
                .Where(x => x != null)
                .Select(x => x.Value)
                .BindTo(this, t => t.TitleLabel.Text);

            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.TitleState)
                .Where(x => x != null)
                .Select(x => x.Value)
                .BindTo(this, t => t.TitleLabel.Text);

            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.TitleState)
                .Where(x => x != null)
                .Select(x => x.IsNewChange)
                .BindTo(this, t => t.TitleLabel.ApplyChangeIndicator);

            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.TitleState)
                .Where(x => x != null)
                .Select(x => x.IsNewChange)
                .BindTo(this, t => t.TitleLabel.IsVisible);

            // The status is checked twice, so a missing state or a missing Value both end the
            // chain before Color is read.
            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.StatusState)
                .Where(x => x != null)
                .Select(x => x.Value)
                .Where(x => x != null)
                .Select(x => x.Color)
                .BindTo(this, t => t.StatusNoteLabelWithIcon.Color);

            // The status Title is written to LabelText, and the Note bindings below also write to
            // that same property.
            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.StatusState)
                .Where(x => x != null)
                .Select(x => x.Value)
                .Where(x => x != null)
                .Select(x => x.Title)
                .BindTo(this, t => t.StatusNoteLabelWithIcon.LabelText);

            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.StatusState)
                .Where(x => x != null)
                .Select(x => x.Note)
                .BindTo(this, t => t.StatusNoteLabelWithIcon.LabelText);

            // As with the title and subtitle, IsNewChange both marks the status label as changed
            // and decides whether it is shown.
            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.StatusState)
                .Where(x => x != null)
                .Select(x => x.IsNewChange)
                .BindTo(this, t => t.StatusNoteLabelWithIcon.ApplyChangeIndicator);

            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.StatusState)
                .Where(x => x != null)
                .Select(x => x.IsNewChange)
                .BindTo(this, t => t.StatusNoteLabelWithIcon.IsVisible);

            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.StatusState)
                .Where(x => x != null)
                .Select(x => x.Note)
                .BindTo(this, t => t.StatusNoteLabelWithIcon.LabelText);

            // The status state's hyperlink command becomes the label's SelectStatusCommand, and it
            // is passed on even when it is null.
            this.WhenAnyValue(t => t.ViewModel!.SelectedItem)
                .Where(x => x is { })
                .Select(x => x.StatusState)
                .Where(x => x != null)
                .Select(x => x.SelectHyperlinkCommand)
                .BindTo(this, t => t.StatusNoteLabelWithIcon.SelectStatusCommand);
        }
    }
}
