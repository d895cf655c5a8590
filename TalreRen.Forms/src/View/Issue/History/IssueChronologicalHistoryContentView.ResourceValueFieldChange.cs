/*
 * Builds the view for a resource field change as a vertical stack: a bold, wrapping label bound to
 * the change's FieldTemplateProperty above a thumbnail loaded from its resource. FindResource
 * supplies sizing values, and tapping the stack runs the change's ActionCommand.
 */
using Presentation.ViewModel;
using Presentation.ViewModel.Issue.History;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;

namespace TalreRen.Forms.View.Issue.History
{
	public partial class IssueChronologicalHistoryContentView : BaseContentView<IssueChronologicalHistoryViewModel>
	{
		private Xamarin.Forms.View CreateResourceValueFieldChangeView()
		{
			var layout = new StackLayout();

			var tapGestureRecognizer = new TapGestureRecognizer();
			// The path resolves against the inherited BindingContext, so a tap anywhere on the
			// stack, label or thumbnail, runs that item's ActionCommand.
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(IFieldChangeViewModel.ActionCommand));
			layout.GestureRecognizers.Add(tapGestureRecognizer);

			// The resource must hold an int, because FindResource's object result is unboxed
			// directly.
			var label = new Label
			{
				FontAttributes = FontAttributes.Bold,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.WordWrap,
				MaxLines = (int)FindResource("LabelUnlimitedLineCount")
			};
			label.SetBinding(Label.TextProperty, nameof(IFieldChangeViewModel.FieldTemplateProperty));
			layout.Children.Add(label);

			var thumbnail = new ThumbnailImage
			{
				HeightRequest = (double)FindResource("FieldImageHeight")
			};
			// The nested path reads the bound item's Resource loader, and the converter turns that
			// stream provider into an image source.
			thumbnail.SetBinding(ThumbnailImage.ImageSourceProperty, "Resource.AsyncResourceLoader", converter: new StreamProviderToImageSourceConverter());
			layout.Children.Add(thumbnail);

			return layout;
		}

		/// <summary>
		/// This view's dictionary is checked first, so a local entry overrides an application entry
		/// with the same key. It returns null when neither has the key.
		/// </summary>
		private object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}

			// Application.Current can be null, hence the null-conditional check before reading its
			// resources.
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}

			return null;
		}
	}
}
