/*
 * Builds the issue detail view in code: a CollectionView bound to the ViewModel reached through
 * root, with a header and one row per issue field. The header shows the client id and subtitle, an
 * optional title, a tappable status label and a completion progress bar. Each row's template is
 * chosen by the type of the field view model. LoadDataTemplate assembles the view, pulling styles
 * through FindResource and field templates from root's factory methods and resources.
 */
namespace TalreRen.Forms.View.Issue.Detail;

using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Issue.Detail;
using Xamarin.Forms;
using TalreRen.Forms.Controls;
using TalreRen.Toolkit.XF.Core;
using Presentation.ViewModel.Issue.Detail.Field;
using TalreRen.Forms.View.Issue.History;
using TalreRen.Forms.View.Issue.CollectionItem;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Behaviors;
using System;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Helpers;
using System.Collections;

public partial class IssueDetailContentPage : BaseWithBannerContentPage<IssueDetailViewModel>
{
	private sealed partial class IssueDetailTemplate
	{
		internal object LoadDataTemplate()
		{
			var issueDetailFields = new CollectionView();
			// Sets the binding context to root's ViewModel. The unsourced bindings below
			// (IssueDetailFields, Title, Status and the rest) resolve against it, including those
			// in the header's children.
			issueDetailFields.SetBinding(BindableObject.BindingContextProperty, new Binding("ViewModel", source: root));
			issueDetailFields.SetBinding(ItemsView.ItemsSourceProperty, new Binding("IssueDetailFields"));
			// Rows come from different field templates, so every item is measured on its own
			// instead of all being sized from the first.
			issueDetailFields.ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems;

			var header = new StackLayout
			{
				Padding = (Thickness)FindResource("SmallPaddingAll")
			};

			var subtitleLabel = new Label
			{
				Style = (Style)FindResource("BodyLabelStyle")
			};
			// With ClientId "A12" and Subtitle "Pump", the label reads "A12 · Pump".
			var subtitleBinding = new MultiBinding
			{
				StringFormat = "{0} · {1}"
			};
			subtitleBinding.Bindings.Add(new Binding("ClientId"));
			subtitleBinding.Bindings.Add(new Binding("Subtitle"));
			subtitleLabel.SetBinding(Label.TextProperty, subtitleBinding);
			header.Children.Add(subtitleLabel);

			var titleLabel = new Label
			{
				Style = (Style)FindResource("TitleLabelStyle"),
				FontAttributes = FontAttributes.Bold
			};
			titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
			// An empty or null title hides the label, so it takes no space in the header.
			titleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Title", converter: new IsNotNullOrEmptyConverter()));
			header.Children.Add(titleLabel);

			var statusRow = new StackLayout
			{
				Orientation = StackOrientation.Horizontal
			};

			var statusLabel = new StatusLabel
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			statusLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Status.Color"));
			statusLabel.SetBinding(StatusLabel.TitleProperty, new Binding("Status.Title"));
			// Tapping the status label runs the view model's ChangeStatusCommand.
			statusLabel.SetBinding(StatusLabel.OnTappedCommandProperty, new Binding("ChangeStatusCommand"));
			statusRow.Children.Add(statusLabel);

			var progressBar = new HorizontalGradientProgressBar
			{
				HeightRequest = -1d,
				Style = (Style)FindResource("PercentageCompleteHorizontalGradientProgressBarBodyStyle")
			};
			// PercentageComplete is divided by 100 for the bar, so 45 becomes 0.45.
			progressBar.SetBinding(BaseGradientProgressBar.PercentageProperty, new Binding("PercentageComplete", converter: new NumberDividerConverter { Divider = 100d }));
			progressBar.VerticalOptions = LayoutOptions.FillAndExpand;

			var progressBarVisibility = new MultiBinding
			{
				Converter = new Xamarin.CommunityToolkit.Converters.VariableMultiValueConverter { ConditionType = MultiBindingCondition.All }
			};
			// The bar stays hidden while the percentage is loading.
			progressBarVisibility.Bindings.Add(new Binding("PercentageCompleteIsLoading", converter: new InvertedBoolConverter()));
			progressBarVisibility.Bindings.Add(new Binding("PercentageComplete", converter: new NotEqualConverter()));
			progressBar.SetBinding(VisualElement.IsVisibleProperty, progressBarVisibility);

			var loadingIndicator = new ReplaceWithActivityIndicatorBehavior();
			// While PercentageCompleteIsLoading is true, this behavior shows an activity indicator
			// in place of the bar.
			loadingIndicator.SetBinding(ReplaceWithActivityIndicatorBehavior.ShowActivityIndicatorProperty, new Binding("PercentageCompleteIsLoading"));
			progressBar.Behaviors.Add(loadingIndicator);

			statusRow.Children.Add(progressBar);
			header.Children.Add(statusRow);
			issueDetailFields.Header = header;

			var fieldTemplateSelector = new TypedDataTemplateSelector();
			// Any field view model type without an entry below falls back to the warning template.
			fieldTemplateSelector.FallbackDataTemplate = root.CreateWarningFieldTemplate();
			fieldTemplateSelector.TypedDataTemplates.Add(new DictionaryEntry(typeof(IssueDetailCheckboxFieldViewModel), root.CreateCheckboxFieldTemplate()));
			fieldTemplateSelector.TypedDataTemplates.Add(new DictionaryEntry(typeof(IssueDetailImageFieldViewModel), new DataTemplate(root.LoadImageFieldTemplate)));
			// This template is read straight from root.Resources by key rather than through
			// FindResource, so it must be defined on root itself.
			fieldTemplateSelector.TypedDataTemplates.Add(new DictionaryEntry(typeof(IssueDetailLinkFieldViewModel), (DataTemplate)root.Resources["LinkFieldTemplate"]));
			fieldTemplateSelector.TypedDataTemplates.Add(new DictionaryEntry(typeof(IssueDetailPassFailNaFieldViewModel), root.CreatePassFailNaFieldTemplate()));
			fieldTemplateSelector.TypedDataTemplates.Add(new DictionaryEntry(typeof(IssueDetailSeparatorFieldViewModel), root.CreateSeparatorFieldTemplate()));
			fieldTemplateSelector.TypedDataTemplates.Add(new DictionaryEntry(typeof(IssueDetailTextFieldViewModel), new DataTemplate(root.LoadTextFieldDataTemplate)));
			issueDetailFields.ItemTemplate = fieldTemplateSelector;

			return issueDetailFields;
		}

		private object FindResource(string key)
		{
			// Root's resources take precedence, so the page can override an application-wide style
			// with the same key.
			if (root.Resources != null && root.Resources.TryGetValue(key, out object value))
			{
				return value;
			}

			// Keys that root lacks, or all lookups when root has no resource dictionary, fall
			// through to the application resources.
			return Application.Current.Resources.Get(key);
		}
	}
}
