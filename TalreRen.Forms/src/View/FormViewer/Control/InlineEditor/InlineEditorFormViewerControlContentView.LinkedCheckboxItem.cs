/*
 * Builds the item template for a linked-checkboxes field. Each generated checkbox shows one item's
 * label and checked state. Its enabled state and tap command come from the containing field view's
 * view model, and the tapped item is passed as the command parameter.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using Xamarin.Forms.Xaml;
using System.Reactive.Concurrency;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.CommunityToolkit.Extensions;
using ReactiveUI;
using DynamicData;
using Splat;
using Common.Reactive;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
	public partial class InlineEditorFormViewerControlContentView
		: BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
	{
		private static DataTemplate CreateLinkedCheckboxItemTemplate(Element linkedCheckboxesFieldView)
		{
			// The factory runs once per generated item, so each checkbox gets its own bindings,
			// resolved against that item as binding context.
			return new DataTemplate(() =>
			{
				var checkbox = new CheckboxView
				{
					VerticalOptions = LayoutOptions.Center
				};

				checkbox.SetBinding(BaseCheckboxView.TextProperty,
					nameof(FormViewerInlineLinkedCheckboxesFieldViewModel.CheckboxViewModel.Label));
				checkbox.SetBinding(CheckboxView.IsCheckedProperty,
					nameof(FormViewerInlineLinkedCheckboxesFieldViewModel.CheckboxViewModel.IsChecked));
				// The explicit source reaches past the item's context to the field view, so one
				// IsEditable value gates every checkbox.
				checkbox.SetBinding(Xamarin.Forms.VisualElement.IsEnabledProperty,
					new Binding("ViewModel.IsEditable", source: linkedCheckboxesFieldView));
				checkbox.SetBinding(TouchEffect.CommandProperty,
					new Binding("ViewModel.ToggleCheckboxCommand", source: linkedCheckboxesFieldView));
				// "." binds the whole item, so the command receives the tapped checkbox's view
				// model.
				checkbox.SetBinding(TouchEffect.CommandParameterProperty, ".");

				return checkbox;
			});
		}
	}
}
