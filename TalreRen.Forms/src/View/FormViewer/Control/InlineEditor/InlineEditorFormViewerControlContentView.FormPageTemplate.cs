/*
 * Builds the item template for form pages in the inline editor. Each page is shown as a centered
 * label bound to its Page value. The label is styled with padding and style resources looked up at
 * creation time through the control's ancestors and then the application.
 */
namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
	using global::System;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using global::System.Collections.ObjectModel;
	using global::System.Linq;
	using global::System.Threading;
	using global::System.Threading.Tasks;
	using global::Business.Contract;
	using global::Common.Reactive;
	using global::Presentation.ViewModel;
	using global::Presentation.ViewModel.FormViewer.Control.InlineEditor;
	using global::Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
	using global::TalreRen.Forms.View.Base;
	using global::TalreRen.Forms.View.FormViewer.Control;
	using global::TalreRen.Toolkit.XF.Core;
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Internals;

	public partial class InlineEditorFormViewerControlContentView :
		BaseContentView<InlineEditorFormViewerControlViewModel>,
		IFormViewerControlView
	{
		private DataTemplate CreateFormPageTemplate()
		{
			// The factory runs each time the template is realized, so every item gets its own
			// label and repeats the resource lookups.
			return new DataTemplate(() =>
			{
				var label = new Label
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center,
				};

				// A missing key, or a value of another type, leaves the label's default padding.
				if (this.FindStaticResource("SmallPaddingAll") is Thickness padding)
				{
					label.Padding = padding;
				}

				if (this.FindStaticResource("TitleLabelStyle") is Style style)
				{
					label.Style = style;
				}

				// Unlike padding and style, which are copied once, a dynamic resource keeps
				// following later changes to the color.
				label.SetDynamicResource(VisualElement.BackgroundColorProperty, "NormalCardViewBackgroundColor");
				label.SetBinding(Label.TextProperty, nameof(FormPageViewModel.Page));

				return label;
			});
		}

		/// <summary>
		/// Ancestors are checked from the nearest outward, so closer definitions shadow outer ones;
		/// application resources are the last fallback before null.
		/// </summary>
		private object FindStaticResource(string key)
		{
			Element element = this;
			while (element != null)
			{
				if (element is VisualElement visual
					&& visual.Resources != null
					&& visual.Resources.TryGetValue(key, out var value))
				{
					return value;
				}

				// Before this view is attached, Parent is null, so only its own and application
				// resources can match.
				element = element.Parent;
			}

			if (Application.Current?.Resources != null
				&& Application.Current.Resources.TryGetValue(key, out var applicationValue))
			{
				return applicationValue;
			}

			return null;
		}
	}

}
