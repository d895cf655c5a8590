/*
 * Builds two item templates for the issue detail page. The comment template tints a row when its
 * item matches the collection view's selected item. The history template stacks a chronological
 * history view, bound to the page's view model, over an empty collection view of the same size.
 */
using System;
using Presentation.ViewModel.Issue.Detail;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.View.Issue.CollectionItem;
using TalreRen.Forms.View.Issue.History;
using TalreRen.Toolkit.XF.Converters;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using TalreRen.Toolkit.XF.Core;

namespace TalreRen.Forms.View.Issue.Detail
{
	public partial class IssueDetailContentPage : BaseWithBannerContentPage<IssueDetailViewModel>
	{
		private DataTemplate CreateIssueCommentTemplate (CollectionView collectionView)
		{
			return new DataTemplate (() =>
			{
				var commentView = new IssueCommentCollectionItemContentView ();

				var selectedBackgroundConverter = new BoolToObjectConverter ();
				// The highlight colour is read from the application resources.
				Application.Current.Resources.TryGetValue ("ListViewSelectedItemBackgroundColor", out var selectedBackgroundColor);
				// If the resource key is absent, TryGetValue leaves the out value null, so
				// TrueObject becomes null.
				selectedBackgroundConverter.TrueObject = selectedBackgroundColor;
				selectedBackgroundConverter.FalseObject = "Transparent";

				var backgroundBinding = new MultiBinding
				{
					Converter = new EqualMultiValueConverter (),
					ConverterParameter = selectedBackgroundConverter
				};
				// The item itself and the collection view's SelectedItem are compared, and the
				// bool converter travels as the converter parameter.
				backgroundBinding.Bindings.Add (new Binding ("."));
				backgroundBinding.Bindings.Add (new Binding ("SelectedItem", source: collectionView));

				commentView.SetBinding (VisualElement.BackgroundColorProperty, backgroundBinding);
				return commentView;
			});
		}

		private DataTemplate CreateIssueHistoryTemplate ()
		{
			return new DataTemplate (() =>
			{
				var layout = new AbsoluteLayout ();

				var collectionView = new CollectionView ();
				// With SizeProportional, width and height 1 mean the view spans the whole layout,
				// anchored at 0,0.
				AbsoluteLayout.SetLayoutBounds (collectionView, new Rectangle (0, 0, 1, 1));
				AbsoluteLayout.SetLayoutFlags (collectionView, AbsoluteLayoutFlags.SizeProportional);
				layout.Children.Add (collectionView);

				var historyView = new IssueChronologicalHistoryContentView ();
				// The source is the page, so the path resolves against the page rather than the
				// item's context.
				historyView.SetBinding (BindableObject.BindingContextProperty, new Binding ("ViewModel.IssueChronologicalHistoryViewModel", source: this));
				AbsoluteLayout.SetLayoutBounds (historyView, new Rectangle (0, 0, 1, 1));
				AbsoluteLayout.SetLayoutFlags (historyView, AbsoluteLayoutFlags.SizeProportional);
				historyView.BackgroundColor = Color.Transparent;
				layout.Children.Add (historyView);

				return layout;
			});
		}
	}
}
